/*
 * Restarts the level through the restart manager when the text step on the same GameObject reports
 * continue.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CrossOver_RestartAfterFailure")]
    public class CrossOver_RestartAfterFailure : SceneBehaviour
    {
        private StepBehaviour_Text stepText;

        void Awake()
        {
            stepText = GetComponent<StepBehaviour_Text>();
            stepText.onContinue += OnContinue;
        }

        void OnDestroy()
        {
            // The null check covers a GameObject without a StepBehaviour_Text.
            if (stepText != null)
            {
                stepText.onContinue -= OnContinue;
            }
        }

        private void OnContinue()
        {
            CrossOver_RestartManager.Instance.RestartLevel();
        }
    }
}
