/*
 * Every frame, also in edit mode, sets the sibling Light's range to range times the object's world
 * y scale; 70 at a scale of 0.5 gives 35.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ScaleLightRange")]
	[ExecuteInEditMode]
	public class ScaleLightRange : MonoBehaviour
	{
		public float	range			= 70f;

		Light			lightComponent;

		void LateUpdate()
		{
			if (lightComponent == null)
				lightComponent	= GetComponent<Light>();

			lightComponent.range	= range * transform.lossyScale.y;
		}
	}
}
