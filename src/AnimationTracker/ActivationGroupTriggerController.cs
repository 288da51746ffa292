/*
 * Activates a list of activation groups when an inspector flag turns on, either all at once or
 * each after its own random delay. OnStartLevel saves or restores the flags and switches every
 * group off unless forced activation is set. LateUpdate then watches the trigger and force flags
 * for changes, and StartCalls builds one ActivationCaller per chosen group. LateUpdate ticks those
 * callers until none is still waiting, then StopCalls clears them. Once force activation is set,
 * it turns on every group and blocks all trigger handling until the next level start resets the
 * latch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/ActivationGroupTriggerController")]
    public class ActivationGroupTriggerController : MonoBehaviour
    {
        [SerializeField]
        List<selsavio.ActivationGroup>	activationGroups = new List<selsavio.ActivationGroup>();	
        /// <summary>
        /// Only a change from false to true starts a round; setting it back to false does nothing
        /// except arm the next rising edge.
        /// </summary>
        public bool					trigger;
        public bool					forceActivateAll;

        /// <summary>
        /// When both delays are zero or less, StartCalls switches every group on at once, ignoring
        /// probability, seed and cap.
        /// </summary>
        public float 				callDelayMin;
        public float 				callDelayMax;
        /// <summary>
        /// Maps a uniform draw in 0..1 to a fraction of the delay range; e.g. min 1, max 3 and a
        /// curve value of 0.25 give 1 + 2 × 0.25 = 1.5 seconds.
        /// </summary>
        public AnimationCurve 		probabilityLaw;

        /// <summary>
        /// Global Random is reseeded with this at the start of each delayed round, so the same list
        /// and settings pick the same groups and delays every time.
        /// </summary>
        public int 					randomSeed;
        /// <summary>
        /// Caps the callers one round creates; groups after the cap is reached are not scheduled.
        /// </summary>
        public int 					maxActivationCount = 100;
        /// <summary>
        /// Chance that each group is scheduled in a delayed round; 1 keeps every group because
        /// Random.Range(0f, 1f) never exceeds 1.
        /// </summary>
        public float 				activationProbability = 0.5f;

        /// <summary>
        /// An empty list makes AutoFill accept every child regardless of tag.
        /// </summary>
        public List<string>     autoFillTags = new List<string> { "Window" };

        /// <summary>
        /// Previous flag values, compared each frame to detect changes.
        /// </summary>
        bool						lastTrigger;
        bool						lastForceActivateAll;

        /// <summary>
        /// True while callers are counting down; it blocks a new round from starting.
        /// </summary>
        bool 						inProgress;
        /// <summary>
        /// Latched once forced activation happens and cleared only by OnStartLevel, even if
        /// forceActivateAll is turned off again.
        /// </summary>
        bool						forcedActivateAll;

        /// <summary>
        /// Flag values captured at the first level start and restored on every later one.
        /// </summary>
        bool						beginTrigger;
        bool						beginForceActivateAll;

        List<ActivationCaller>      activationCallers = new List<ActivationCaller>();

        // For unity 4 compatibility
        public void AutoFill()
        {
            // Clears first, so groups added by hand are lost.
            activationGroups.Clear();
            
            // GetComponentsInChildren includes this object's own transform, so the root becomes a
            // group too if its tag matches.
            var children = GetComponentsInChildren<Transform>();

            for(int i = 0; i < children.Length; i ++)
            {
                var go = children[i].gameObject;

                if (autoFillTags.Count != 0 && !autoFillTags.Contains(go.tag))
                    continue;

                var group = new selsavio.ActivationGroup();
                
                group.gameObjects = new GameObject[1] { go };

                activationGroups.Add(group);
            }
        }

        int GroupCount
        {
            get { return activationGroups.Count; }
        }

        float RandomCallDelay
        {
            get
            { 
                // The delay stays within min..max only while the curve stays within 0..1.
                return callDelayMin + (callDelayMax - callDelayMin) * probabilityLaw.Evaluate(Random.Range(0f, 1f));
            }
        }

        void OnStartLevel(bool firstStart)
        {
            if (firstStart)
            {
                beginTrigger = trigger;
                beginForceActivateAll = forceActivateAll;
            }
            else
            {
                trigger = beginTrigger;
                forceActivateAll = beginForceActivateAll;
            }

            // Edge detectors go back to false, so a trigger restored as true fires again on the
            // next LateUpdate.
            lastTrigger = false;
            lastForceActivateAll = false;
            forcedActivateAll = forceActivateAll;
            inProgress = false;

            // With forced activation pending, groups are left as they are because LateUpdate will
            // switch them all on.
            if(forcedActivateAll)
                return;

            for (int i = 0; i < activationGroups.Count; i++)
                activationGroups[i].Activate(false);
        }

        void LateUpdate()
        {
            // While paused, neither edge detection nor the caller countdowns advance.
            if (selsavio.gkTime.Paused) return;

            // Call force activate all.
            if (forceActivateAll != lastForceActivateAll)
            {
                lastForceActivateAll = forceActivateAll;

                if (forceActivateAll)
                {
                    forcedActivateAll = forceActivateAll;

                    for (int i = 0; i < activationGroups.Count; i++)
                        activationGroups[i].Activate(true);
                }
            }

            // The rest is managed by the leader (force activation).
            if (forcedActivateAll)
                return;

            // Check play trigger and start animation if yes.
            if (trigger != lastTrigger)
            {
                lastTrigger = trigger;

                if (trigger)
                {
                    StartCalls();
                }
            }

            // A caller returns true while still waiting, so the round ends on the first frame
            // where no caller returns true.
            if (inProgress)
            {
                bool allIsDone = true;
                int repeatCount = 0;

                for (int i = 0; i < activationCallers.Count; i++)
                {
                    if(activationCallers[i].Update())
                    {
                        allIsDone = false;
                        repeatCount++;
                    }
                }

                if (allIsDone)
                {
                    StopCalls();
                }
            }
        }

        void StartCalls()
        {
            // Re-triggering during a running round is ignored rather than restarting it.
            if (inProgress || GroupCount <= 0)
                return;

            // On this immediate path inProgress stays false, so nothing is ticked afterwards.
            if (callDelayMin <= 0 && callDelayMax <= 0)
            {
                for (int i = 0; i < activationGroups.Count; i++)
                {
                    activationGroups[i].Activate(true);
                }
                return;
            }

            Random.seed = randomSeed;

            inProgress = true;
            float duration = 0f;
            activationCallers.Clear();
            int repeatIndex = 0;

            for(int i = 0; i < activationGroups.Count; i++)
            {
                // Groups whose draw exceeds the probability are skipped and use up none of the
                // cap.
                if (Random.Range(0f, 1f) > activationProbability)
                    continue;
                
                // Each chosen group gets an independent delay measured from this frame, not added
                // to the previous group's delay.
                duration = RandomCallDelay;

                activationCallers.Add(new ActivationCaller(duration, activationGroups[i]));

                repeatIndex++;

                if (repeatIndex >= maxActivationCount)
                    break;
            }
        }

        void StopCalls()
        {
            if (!inProgress)
                return;

            activationCallers.Clear();
            inProgress = false;
        }
  
        /// <summary>
        /// One-shot countdown that activates its group when its delay runs out and then stays idle.
        /// </summary>
        [System.Serializable]
        public class ActivationCaller
        {

            float timeRemaining;

            selsavio.ActivationGroup activationGroup;

            bool inProgress;

            public ActivationCaller(float delay, selsavio.ActivationGroup activationGroup)
            {
                inProgress = true;

                timeRemaining = delay;
                this.activationGroup = activationGroup;
            }

            public bool Update()
            {
                if (inProgress)
                {
                    // Time.deltaTime follows Time.timeScale, so slowed game time also slows the
                    // countdown; a delay of zero or less fires on the first Update.
                    timeRemaining -= Time.deltaTime;

                    if (timeRemaining <= 0.0f)
                    {
                        activationGroup.Activate(true);
                        inProgress = false;
                        // The firing frame already returns false, so the controller can end the
                        // round on that same frame.
                        return false;
                    }
                    return true;
                }
                return false;
            }

        }
    }
}
