/*
 * On Awake, reads this renderer's material at materialIndex; reading Renderer.materials gives the
 * renderer its own material instances.
 */
using UnityEngine;

namespace AnimationTracker
{
	[AddComponentMenu("AnimationTracker/" + "DuplicateMaterialForAnimation")]
	public class DuplicateMaterialForAnimation : MonoBehaviour 
	{
		public int materialIndex;
		
		void Awake ()
		{
			Material mat = GetComponent<Renderer>().materials[materialIndex];
			if (mat == null)
			{
				return;
			}
		}
		
	}
}
