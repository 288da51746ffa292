using System;
using UnityEngine;

namespace LorsaDex
{
    // This singleton handle Mastermind events. Like launching a word hint, or other stuff
    [AddComponentMenu("LorsaDex/Hint_Mastermind_Manager")]
    public class Mastermind_Manager : MonoBehaviour
    {
        /**
         * A delegate to be called when the mastermind game begins.
         */
        public static Action onMastermind_Begin = null;

        /**
         * A delegate to be called when the mastermind game ends.
         */
        public static Action onMastermind_End = null;

        /**
         * Flash transition properties.
         */
        public Transition_MastermindMisplaced.Properties transition = new Transition_MastermindMisplaced.Properties();

        private bool inProgress = false;
        private static Mastermind_Manager instance;

        /**
         * The singleton instance.
         */
        public static Mastermind_Manager Instance
        {
            get
            {
                return instance;
            }
        }

        /**
         * Launch a mastermind
         */
        public void Launch()
        {
            if (inProgress)
            {
                return;
            }

            inProgress = true;

            // Feedback
            if (onMastermind_Begin != null)
            {
                onMastermind_Begin();
            }
        }

        /**
         * Stop the Mastermind
         */
        public void Stop()
        {
            if(inProgress == false)
            {
                return;
            }

            inProgress = false;

            // Feedback
            if (onMastermind_End != null)
            {
                onMastermind_End();
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                GameObject.Destroy(this.gameObject);
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
