/*
 * Fades a canvas group in as the manager's average clean percent rises. The percent is remapped so
 * begin_cleaningPercent maps to 0 and end_cleaningPercent maps to 1, then shaped by the fadeIn
 * curve, so with the defaults 0.625 cleaned gives curve input 0.5.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/TextAppearDuringCleaning")]
	public class TextAppearDuringCleaning : MonoBehaviour
	{
		public CanvasGroup          canvasGroup;
		public float                begin_cleaningPercent = 0.25f;
		public float                end_cleaningPercent = 1f;
		public AnimationCurve       fadeIn = new AnimationCurve();

		void Update()
		{
			var manager = PartToCleanByAeratorManager.Instance;
			var percent = manager.CleanPercent;

			var effectivePercent = Mathf.InverseLerp(begin_cleaningPercent, end_cleaningPercent, percent);
			var opacity = fadeIn.Evaluate(effectivePercent);

			canvasGroup.alpha = opacity;
		}
	}
}
