/*
 * Sets one chosen state index on every controller of an AnimatorControllerGroup when the trigger
 * flag turns true, and can force them to play. With no delays the change reaches all controllers
 * at once. Otherwise StartSetIA builds one SetStateCaller per controller, and LateUpdate ticks
 * them until none is waiting, then StopSetState clears them. OnStartLevel saves or restores the
 * trigger, so a trigger that began true fires again after a level restart.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/AnimatorControllerGroup_SetState")]
    public class AnimatorControllerGroup_SetState : MonoBehaviour
    {
        public AnimatorControllerGroup	group;

        public bool						trigger;

        /// <summary>
        /// Also sets each controller's play flag, which that controller acts on in its own next
        /// update.
        /// </summary>
        public bool						forcePlay;
        public ECallMode				callMode = ECallMode.Random;
        public int						stateIndex;

        /// <summary>
        /// Both zero or less means immediate; otherwise each delay is drawn with Random.Range(min,
        /// max).
        /// </summary>
        public float 					callDelayMin;
        public float 					callDelayMax;
        
        bool							lastTrigger;

        /// <summary>
        /// True while callers count down; it blocks a new round.
        /// </summary>
        bool							setStateInProgress;
        List<SetStateCaller>			setStateCallers = new List<SetStateCaller>();
        bool							beginTrigger;

        void OnStartLevel(bool firstStart)
        {
            if (firstStart)
            {
                beginTrigger = trigger;
            }
            else
            {
                trigger = beginTrigger;
            }

            lastTrigger = false;

            // Callers from an interrupted round stay in the list until the next StartSetIA clears
            // them.
            setStateInProgress = false;
        }

        #region Private

        int AnimatorControllerCount
        {
            // Requires group to be assigned.
            get { return group.AnimatorControllers.Count; }
        }

        float RandomCallDelay
        {
            get { return Random.Range(callDelayMin, callDelayMax); }
        }

        void LateUpdate()
        {
            if (selsavio.gkTime.Paused) return;

            if (trigger != lastTrigger)
            {
                lastTrigger = trigger;

                if (trigger)
                {
                    StartSetIA();
                }
            }
            
            if (setStateInProgress)
            {
                var animationDone = true;
                var repeatCount = 0;

                for (int i = 0; i < setStateCallers.Count; i++)
                {
                    if (setStateCallers[i].Update())
                    {
                        animationDone = false;
                        repeatCount++;
                    }
                }
                
                if (animationDone)
                {
                    StopSetState();
                }
            }
        }

        void StartSetIA()
        {
            // A trigger during a running round is ignored rather than restarting it.
            if (setStateInProgress || AnimatorControllerCount <= 0)
                return;
            
            if (callDelayMin <= 0f && callDelayMax <= 0f)
            {
                foreach (var controller in group.AnimatorControllers)
                {
                    SetState(controller);
                }
            }
            else
            {
                setStateInProgress = true;

                var duration = 0f;
                setStateCallers.Clear();

                foreach (var controller in group.AnimatorControllers)
                {
                    // Random mode draws a fresh delay per controller, each measured from now; e.g.
                    // 0.3, 1.2 and 0.7.
                    if (callMode == ECallMode.Random)
                        duration = RandomCallDelay;
                    
                    setStateCallers.Add(new SetStateCaller(duration, controller, SetState));

                    // Sequential mode accumulates delays: the first controller fires at once and
                    // each later one after another random gap; e.g. gaps 0.5 and 0.8 give 0, 0.5
                    // and 1.3.
                    if (callMode == ECallMode.Sequential)
                        duration += RandomCallDelay;
                }
            }
        }

        void StopSetState()
        {
            if (!setStateInProgress)
                return;

            setStateCallers.Clear();
            setStateInProgress = false;
        }

        void SetState(AnimatorController animatorController)
        {
            // Goes through the StateIndex setter, so each controller clamps the index and may play
            // it at once.
            animatorController.StateIndex = stateIndex;

            if(forcePlay)
                animatorController.play = true;
        }

        #endregion

        /// <summary>
        /// One-shot countdown that calls the setState delegate on its controller when its time runs
        /// out.
        /// </summary>
        [System.Serializable]
        public class SetStateCaller
        {
            float						timeRemaining;
            AnimatorController			animatorController;
            bool						inProgress;
            System.Action<AnimatorController>  setState;

            public SetStateCaller(float delay, AnimatorController animatorController, System.Action<AnimatorController> setState)
            {
                inProgress = true;

                timeRemaining = delay;
                this.animatorController = animatorController;
                this.setState = setState;
            }

            public bool Update()
            {
                if (inProgress)
                {
                    // A delay of 0 fires on the first tick, and the firing frame already returns
                    // false.
                    timeRemaining -= Time.deltaTime;

                    if (timeRemaining <= 0.0f)
                    {
                        setState(animatorController);
                        inProgress = false;
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        public enum ECallMode
        {
            Sequential,
            Random
        }
    }
}
