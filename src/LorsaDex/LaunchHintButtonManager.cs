/*
 * Runs the hint button's logic as one shared instance. It follows the start and end of letter
 * assembling, relayed as onHintBegin and onHintEnd, and counts elapsed time only while assembling
 * is in progress. The hint cooldown comes from a curve sampled at that elapsed time. Each
 * LaunchHint call fires the hint for the current stage, raises onHintUsed and moves to the next
 * stage: Keyword, then Mastermind, then TextHint. TextHint repeats until assembling begins again.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LaunchHintButtonManager")]
    public class LaunchHintButtonManager : MonoBehaviour
    {
        public enum EHintType
        {
            Keyword,
            Mastermind,
            TextHint,
            /// <summary>
            /// Count is not a hint stage. It only sets the upper clamp in NextHintType.
            /// </summary>
            Count
        }

        public static System.Action onHintUsed = null;
        public static System.Action onHintBegin = null;
        public static System.Action onHintEnd = null;

        /// <summary>
        /// The curve is sampled at the seconds spent assembling, so the cooldown can depend on how
        /// long the player has been working.
        /// </summary>
        public AnimationCurve cooldownByAssemblingElapsedTime;
        public float debug_coolDown = 0f;
        public bool debug_updateCooldown = true;
        public bool debug_HintKeywordTransition = false;

        private static LaunchHintButtonManager instance = null;
        public static LaunchHintButtonManager Instance { get { return instance; } }

        private bool assemblingInProgress = false;
        private float assemblingElapsedTime = 0f;
        private EHintType hintType = EHintType.Keyword;
        
        public float GetCoolDown()
        {
            // The sampled value is also written to debug_coolDown, so it can be seen in the
            // inspector.
            debug_coolDown = cooldownByAssemblingElapsedTime.Evaluate(assemblingElapsedTime);
            
            return debug_coolDown;
        }

        public void LaunchHint()
        {
            LaunchHintOfCurrentHintType();

            if (onHintUsed != null)
            {
                onHintUsed();
            }

            // The stage advances after the launch. A Keyword launch that was skipped has already
            // moved to Mastermind, so this call then moves on to TextHint.
            NextHintType();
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

            // Only the instance that is kept subscribes. Its duplicates are destroyed before they
            // reach this line.
            LetterClusterManager.onAssemblingBegin += OnAssemblingBegin;
            LetterClusterManager.onAssemblingEnd += OnAssemblingEnd;
        }

        private void OnDestroy()
        {
            LetterClusterManager.onAssemblingBegin -= OnAssemblingBegin;
            LetterClusterManager.onAssemblingEnd -= OnAssemblingEnd;

            if (instance == this) { instance = null; }
        }

        private void OnAssemblingBegin()
        {
            // Every new assembly starts the sequence again at the Keyword hint.
            hintType = EHintType.Keyword;

            assemblingElapsedTime = 0f;
            assemblingInProgress = true;

            if (onHintBegin != null)
            {
                onHintBegin();
            }
        }

        private void OnAssemblingEnd()
        {
            assemblingInProgress = false;
            // Resetting the time means that after assembling ends, GetCoolDown samples the curve
            // at 0.
            assemblingElapsedTime = 0f;

            if (onHintEnd != null)
            {
                onHintEnd();
            }
        }

        private void Update()
        {
            if(assemblingInProgress)
            {
                assemblingElapsedTime += Time.deltaTime;
            }
        }

        private void NextHintType()
        {
            // The stage is clamped, not wrapped. TextHint (2) + 1 clamps back to 2, so TextHint
            // repeats.
            hintType = (EHintType)Mathf.Clamp((int)hintType + 1, 0, (int)EHintType.Count - 1);
        }

        private void LaunchHintOfCurrentHintType()
        {
            if(hintType == EHintType.Keyword)
            {
                // With no keyword text listening, the Keyword stage is skipped to Mastermind. This
                // recursion runs once at most, because the Mastermind branch never recurses.
                if (HintKeyword_Manager.onHintkeyword_Begin == null)
                {
                    NextHintType();
                    LaunchHintOfCurrentHintType();
                }
                else
                {
                    HintKeyword_Manager.Instance.Launch();
                }
            }
            else if (hintType == EHintType.Mastermind)
            {
                Mastermind_Manager.Instance.Launch();
            }
            else
            {
                // The TextHint stage also runs Mastermind again before it shows the text hint.
                Mastermind_Manager.Instance.Launch();

                TextHint_Manager.Instance.Launch();
            }
        }
    }
}
