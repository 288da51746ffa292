/*
 * Hides a list of objects when the linked fade step reports fade-out complete, and shows them
 * again when the level restarts. Both handlers go through the Active setter, which applies the
 * same value to every listed object. The subscriptions made in Awake are removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CrossOver_DeactivateOnFadeOut")]
    public class CrossOver_DeactivateOnFadeOut : SceneBehaviour
    {
        public List<GameObject> gameObjectToDeactivates;

        public StepBehaviour_Fade stepFade;

        private bool Active
        {
            set
            {
                foreach (GameObject child in gameObjectToDeactivates)
                {
                    child.SetActive(value);
                }
            }
        }

        void Awake()
        {
            stepFade.onFadeOutComplete += OnFadeOutComplete;

            CrossOver_RestartManager.onRestartLevel += OnRestartLevel;
        }

        void OnDestroy()
        {
            CrossOver_RestartManager.onRestartLevel -= OnRestartLevel;

            stepFade.onFadeOutComplete -= OnFadeOutComplete;
        }

        void OnFadeOutComplete(StepBehaviour_Fade stepFade)
        {
            Active = false;
        }

        void OnRestartLevel()
        {
            // Reactivates every listed object, including any that were inactive before the fade.
            Active = true;
        }
    }
}
