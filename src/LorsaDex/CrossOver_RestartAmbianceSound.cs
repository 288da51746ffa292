/*
 * Fades out the sibling fade step whenever the restart manager's static restart event fires.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CrossOver_RestartAmbianceSound")]
    public class CrossOver_RestartAmbianceSound : SceneBehaviour
    {

        private StepBehaviour_Fade stepFade;

        void Awake()
        {
            stepFade = GetComponent<StepBehaviour_Fade>();
            CrossOver_RestartManager.onRestartLevel += OnRestartLevel;
        }

        void OnDestroy()
        {
            // The event is static, so the handler must be removed to keep it from reaching a
            // destroyed object.
            CrossOver_RestartManager.onRestartLevel -= OnRestartLevel;
        }

        private void OnRestartLevel()
        {
            stepFade.ForceFadeOut(1f,0f);
        }
    }
}
