/*
 * Pushes a ColorAsset's color into RenderSettings.ambientLight and the AmbientManager's computed
 * intensity into RenderSettings.ambientIntensity, both on enable and every frame, including in
 * edit mode.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AmbientOverride")]
	[ExecuteInEditMode]
	public class AmbientOverride : MonoBehaviour
	{
		public ColorAsset colorAsset;

		private void OnEnable()
		{
			_UpdateAmbient();
		}
		
		private void Update()
		{
			_UpdateAmbient();
		}

		private void _UpdateAmbient()
		{
			UpdateAmbient(colorAsset);
		}

		public static void UpdateAmbient(ColorAsset colorAsset)
		{
			// A null asset leaves the ambient color untouched but still updates the intensity.
			if(colorAsset != null)
				RenderSettings.ambientLight = colorAsset.color;
			
			if (AmbientManager.Instance != null)
				RenderSettings.ambientIntensity = AmbientManager.Instance.AmbientIntensity;
		}
	}
}
