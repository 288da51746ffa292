/*
 * Holds the shared settings for hint keywords: the regex that finds them, the transition timing
 * every keyword text uses, and a static event. Launch raises that event, and each enabled
 * HintKeyword_TextController answers it by starting its own colour transition.
 * HintKeywordColorAsset stores the target colour and a separate timing window for each of the H, S
 * and V channels.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace LorsaDex
{
    public class HintKeywordColorAsset : ScriptableObject
    {
        /// <summary>
        /// This is the colour keywords reach at the end of a transition.
        /// </summary>
        public Color color = Color.white;

        /// <summary>
        /// These windows let each HSV channel change during its own part of the transition (see
        /// ColorComponentInterpolation.GetPercent).
        /// </summary>
        public Transition_HintKeyword.ColorComponentInterpolation HInterpolation;
        public Transition_HintKeyword.ColorComponentInterpolation SInterpolation;
        public Transition_HintKeyword.ColorComponentInterpolation VInterpolation;
        public bool interpolationHSV = true;
    }

    [AddComponentMenu("LorsaDex/Hintkeyword_Manager")]
    public class HintKeyword_Manager : MonoBehaviour
    {
        /// <summary>
        /// Text controllers subscribe while enabled. When this is null, LaunchHintButtonManager
        /// skips the keyword hint.
        /// </summary>
        public static System.Action onHintkeyword_Begin = null;

        public Transition_HintKeyword.GenericProperties transition;

        public bool debug_DontStopTransition = false;

        private static HintKeyword_Manager instance = null;
        public static HintKeyword_Manager Instance { get { return instance; } }

        private Regex hintKeywordRegex = null;
        public Regex HintKeywordRegex { get { return hintKeywordRegex; } }


        public void Launch()
        {
			// With no subscribers, Launch does nothing.
			if (onHintkeyword_Begin != null) { onHintkeyword_Begin(); }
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
                Destroy(gameObject);
                return;
            }

            // The lazy match captures each bracketed span on its own. For "open [door] with [key]"
            // it gives the matches "[door]" and "[key]", with group 1 holding "door" and "key".
            hintKeywordRegex = new Regex(@"\[(.*?)\]");
        }

        private void OnDestroy()
        {
            if (instance == this) { instance = null; }
        }
    }
}
