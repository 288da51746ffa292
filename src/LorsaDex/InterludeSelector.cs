using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This script handle activation enabling.
     * It will enable a child gameObject per interlude state
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeSelector")]
    public class InterludeSelector : MonoBehaviour
    {
        public ActivationSelector stateSelector;

        /**
         * Enforce an update of the activation.
         * Could be used on feedbacks to let the ActivationSelector go to the working state.
         */
        public void ForceUpdateActivation()
        {
            UpdateActivation();
            stateSelector.ForceReset();
        }

        // MonoBehaviour ====================

        private void Awake()
        {
            InterludeStateManager.onInterludeStateChange += OnInterludeStateChange;
        }

        private void OnDestroy()
        {
            InterludeStateManager.onInterludeStateChange -= OnInterludeStateChange;
        }

        private void OnEnable()
        {
            UpdateActivation();
        }

        private void UpdateActivation()
        {
            if(InterludeStateManager.Instance == null)
            {
                return;
            }

            stateSelector.SelectedIndex = (int)InterludeStateManager.State;
        }

        private void OnInterludeStateChange()
        {
            UpdateActivation();
        }
    }
}
