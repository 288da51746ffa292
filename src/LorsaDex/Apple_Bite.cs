/*
 * Counts bites on the apple. Each press of the button advances the story step until biteCount is
 * reached, but presses are ignored while Wait is true. When Wait turns false after the last bite,
 * a touch-to-continue prompt starts in the text's colour, and that touch advances one more step.
 */
using selsavio;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/Apple_Bite")]
    public class Apple_Bite : MonoBehaviour
    {
        public gkButton button;
        public Text textComponent;

        public int biteCount = 2;

        private int currentBiteCount;
        private bool wait;

        public bool Wait
        {
            set
            {
                // Only a change of value does anything here, so OnWaitEnd fires once per
                // true-to-false transition and not on repeated false writes.
                if (wait != value)
                {
                    wait = value;
                    
                    if (!wait)
                        OnWaitEnd();
                }
            }
        }

        void Awake()
        {
            button.onDown += Bite;
        }

        void OnDestroy()
        {
            if (button != null)
                button.onDown -= Bite;
        }

        void Bite()
        {
            if (wait)
                return;
            if (currentBiteCount >= biteCount)
                return;

            currentBiteCount++;
            StepController.Instance.NextStep();
        }

        void OnWaitEnd()
        {
            if (currentBiteCount >= biteCount)
            {
                TouchToContinueController.Instance.Begin(OnContinue, textComponent.color, true);
            }
        }

        void OnContinue()
        {
            StepController.Instance.NextStep();
        }
    }
}
