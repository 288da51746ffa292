// Stand-in for the engine maker's Standard Assets image effect (UnityStandardAssets.ImageEffects): not its code;
// the effect's settings are kept, nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
	}

	public class VignetteAndChromaticAberration : PostEffectsBase
	{
		public enum AberrationMode { Simple, Advanced }

		public AberrationMode mode;
		public float intensity;
		public float chromaticAberration;
		public float axialAberration;
		public float blur;
		public float blurSpread;
		public float luminanceDependency;
		public float blurDistance;
	}
}
