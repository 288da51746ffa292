/*
 * Text step behaviour that reacts to text hints. While playing, each step change subscribes it to
 * TextHint_Manager.onTextHint_Begin when the step is active and unsubscribes it otherwise. A
 * launched hint then calls OnActiveChange(true) on an active controller.
 */
using selsavio;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    // This class manage TextHint Activation;
    [AddComponentMenu("LorsaDex/TextHint_TextController")]
    public class TextHint_TextController : StepBehaviour_Text
    {
        protected override void OnStepChange(int currentStep, bool firstUpdate)
        {
            // Manage delegate
            if(Application.isPlaying)
            {
                if(IsActive)
                {
                    // Removing before adding keeps at most one subscription, even though step
                    // changes repeat while the step is active.
                    TextHint_Manager.onTextHint_Begin -= OnTextHintBegin;
                    TextHint_Manager.onTextHint_Begin += OnTextHintBegin;
                }
                else
                {
                    TextHint_Manager.onTextHint_Begin -= OnTextHintBegin;
                }
            }

            externalActivation = true;
            base.OnStepChange(currentStep, firstUpdate);
        }

        private void OnDestroy()
        {
            TextHint_Manager.onTextHint_Begin -= OnTextHintBegin;
        }

        private void OnTextHintBegin()
        {
            if(IsActive)
            {
                OnActiveChange(true);
            }
        }
    }
}
