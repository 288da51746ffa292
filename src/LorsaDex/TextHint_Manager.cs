using System;
using UnityEngine;

namespace LorsaDex
{
    // This singleton handle TextHint events. Like launching a word hint, or other stuff
    [AddComponentMenu("LorsaDex/TextHint_Manager")]
    public class TextHint_Manager : MonoBehaviour
    {
        /**
         * A delegate to be called when a TextHint begins.
         */
        public static Action onTextHint_Begin = null;

        private static TextHint_Manager instance;

        /**
         * The singleton instance.
         */
        public static TextHint_Manager Instance
        {
            get
            {
                return instance;
            }
        }

        /**
         * Launch a text hint
         */
        public void Launch()
        {
            // Feedback
            if (onTextHint_Begin != null)
            {
                onTextHint_Begin();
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
