/*
 * Maps a 0–1 cut percent linearly onto the depth marker's x position and the opening segment's
 * Top.
 */
using UnityEngine;
namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/CutVisualPart")]
    public class CutVisualPart : MonoBehaviour {

        public Transform cutDepthTransform;
        public selsavio.ProceduralMesh_Strip_Segment cutOpeningSegment;

        public float cutDepthPositionMax;
        public float cutOpeningMin;

        public float cutDepthPositionMin = -0.405f;
        public float cutOpeningMax = 0.05f;

		public float CutPercent
        {
            set { UpdateCutPercent(value); }
        }

        private void UpdateCutPercent(float percent)
        {
			// localPosition is replaced with only x set. With min -0.405, max 0 and percent 0.5, x
			// becomes -0.2025; Lerp clamps percent to the 0–1 range.
			cutDepthTransform.localPosition = Vector3.right * Mathf.Lerp(cutDepthPositionMin, cutDepthPositionMax, percent);
            cutOpeningSegment.Top = Mathf.Lerp(cutOpeningMin, cutOpeningMax,percent);
        }
    }
}
