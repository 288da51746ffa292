/*
 * Copies the inspector's sorting layer name and order onto the object's Renderer once, in Awake,
 * also in edit mode.
 */
using UnityEngine;

namespace selsavio
{
	[ExecuteInEditMode]
	[AddComponentMenu("GK/SortingLayer/SortingLayer")]
public class SortingLayer : MonoBehaviour
{
		public int orderInLayer=0;
		public string sortingLayerName="Default";
		
		
		void Awake()
		{
				UpdateSortingLayer ();
		}

		void UpdateSortingLayer()
		{
			// Nothing is applied while gkTime.Paused is true.
			if(gkTime.Paused)
				return;

			if(GetComponent<Renderer>()==null)
				return;
			
			
			GetComponent<Renderer>().sortingLayerName=sortingLayerName;
			GetComponent<Renderer>().sortingOrder=orderInLayer;
		}

}
}
