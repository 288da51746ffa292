/*
 * Drives a Mecanim Animator, or a legacy Animation component when no Animator is set, from the
 * play, rewind and speed flags of AnimatableBehaviour. A state list with an optional override
 * chooses which state plays. The state is chosen by StateIndex or by flooring an animatable
 * animatedStateIndex, and a switch can cross-fade using durations per state pair that Awake builds
 * into lookup tables. The start time is normalized, may be set per state and may be offset by a
 * parent controller's start time. Each restart replays from the start time at speed 0, holding the
 * start pose until playing applies Speed every frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/AnimatorController")]
    public class AnimatorController : AnimatableBehaviour
    {
        /// <summary>
        /// When set, it takes priority over animationComponent in every playback and speed call.
        /// </summary>
        public Animator             animator;
        public Animation            animationComponent;

        [SerializeField]
        public AnimationTime		time = new AnimationTime();
        [SerializeField]
        AnimationState		        state = new AnimationState();

        // State Index Animation
        public bool	animateStateIndex;
        /// <summary>
        /// Fractional values are floored, e.g. 2.7 selects state 2; it is read only while
        /// animateStateIndex is true.
        /// </summary>
        public float animatedStateIndex;

        public override bool CanPlayInEditor
        {
            get
            {
               return animator != null;
            }
        }
   
        public float StartTime 
        {
            get 
            {
                var value = 0.0f;

                // Start times per state apply only when the state override is active; e.g.
                // override on, per-state times on and index 1 with statesStartTimes[1] = 0.3 give
                // 0.3.
                if (state.Override)
                    value = time.GetStartTime(StateIndex);
                else
                    value = time.startTime;

                // The parent offset is added only in play mode and recurses through the parent's
                // own parent; e.g. 0.2 here plus 0.5 on the parent plays from 0.7.
                if (Application.isPlaying && time.parentAnimatorController != null)
                    value += time.parentAnimatorController.StartTime;

                return value;
            }
            set 
            {
                // With per-state times on, this writes the same value into every state's entry.
                time.SetStartTime(value);
            }
        }

        public int StateIndex
        {
            set
            {
                // Compares with the clamped index; the AnimationState setter clamps again and
                // records the cross-fade for this move.
                if (state.Index != value)
                {
                    state.Index = value;

                    // Plays at once only for an overridden, non-animated index; an animated index
                    // is replayed by OnRuntimeUpdate instead.
                    if (state.Override == true && animateStateIndex == false)
                        {
                            // Update the state (play animation instantly).
                            Play();
                        }
                }
            }
            get
            {
                return state.Index;
            }
        }

        public void SetStartTime(float value, int stateIndex, bool forceOverrideStartTimeByState)
        {
            // The first forced switch to per-state times pads statesStartTimes with zeros up to
            // the state count so the index can be written; e.g. 3 states and 1 entry add 2 zeros.
            if (forceOverrideStartTimeByState && time.overrideStartTimeByState == false)
            {
                time.overrideStartTimeByState = true;

                // Resize the start time by state array.
                var deltaCount = state.states.Count - time.statesStartTimes.Count;
                if (deltaCount > 0)
                {
                    for (int i = 0; i < deltaCount; i++)
                    {
                        time.statesStartTimes.Add(0.0f);
                    }
                }
            }

            time.SetStartTime(value, stateIndex);
        }

        protected override void SetAnimationTime(float animationTime)
        {
            float normalizedTime = 0.0f;
            // Converts seconds into a normalized offset with the current layer-0 state length,
            // e.g. 1 s of a 4 s state gives 0.25, then adds StartTime.
            var length = animator.GetCurrentAnimatorStateInfo(0).length;
            if (length > 0)
                normalizedTime = animationTime / length;
           
            Play(normalizedTime + StartTime);
        }

        protected override void OnRuntimeUpdate()
        {
            // Replays when the animated index reached a new state this frame, then keeps the
            // animation speed in step with Speed, which may itself be animated.
            bool forcePlay = UpdateStateIndexAnimation();

            if (forcePlay)
                Play();

            if (RuntimePlaying)
            {
                SetAnimationSpeed(Speed);
            }
        }

        #region States

        /// <summary>
        /// State names, the selected index and cross-fade settings used to pick what Play starts.
        /// </summary>
        [System.Serializable]
        public class AnimationState
        {
            public bool					    overrideDefaultState;

            public int					    index;
            public List<string>			    states = new List<string>();
            int							    editorPlayingIndex;
            bool						    editorPlaying;
            /// <summary>
            /// Duration for the latest index change; it is kept until the next change and read by
            /// every Play call.
            /// </summary>
            float							crossFadeDuration;

            public List<CrossFadeTransition> crossFadeTransitions = new List<CrossFadeTransition>();
            /// <summary>
            /// Lookup keyed by from-index, then to-index; it stays empty until Awake fills it, so
            /// before that every duration is 0.
            /// </summary>
            Dictionary<int, Dictionary<int, CrossFadeTransition>> crossFadeTransitionsDictionary = new Dictionary<int, Dictionary<int, CrossFadeTransition>>();

            public AnimationState() { }

            public float		CrossFadeDuration { get { return crossFadeDuration; } }

            public int			Index
            {
                get 
                {
                    // Clamped into the list's range; e.g. 5 with three states reads as 2.
                    return Mathf.Clamp(Mathf.FloorToInt(index), 0, states.Count - 1);
                }
                set 
                {
                    value = Mathf.Clamp(value, 0, states.Count - 1);

                    // Looked up from the stored index to the new clamped one before the new one is
                    // stored; a pair without an entry gives 0, an instant switch.
                    crossFadeDuration = GetCrossFadeDuration(index, value);

                     index = value;
                }
            }

            /// <summary>
            /// Needs at least one state name, so an empty list never counts as overriding.
            /// </summary>
            public bool			Override { get { return overrideDefaultState && states.Count > 0; } }
            public string		StateName { get { return states[Index]; } }

            float GetCrossFadeDuration(int fromStateIndex, int toStateIndex)
            {
                Dictionary<int, CrossFadeTransition> toStateDictionary = null;

                if (!crossFadeTransitionsDictionary.TryGetValue(fromStateIndex, out toStateDictionary))
                    return 0.0f;

                CrossFadeTransition transition = null;
                if (!toStateDictionary.TryGetValue(toStateIndex, out transition))
                    return 0.0f;

                if (transition == null)
                    return 0.0f;

                return transition.crossFadeDuration;
            }

            /// <summary>
            /// When several transitions share a from/to pair, the first one in the list wins;
            /// calling this again adds nothing already present.
            /// </summary>
            public void Awake()
            {
                for (int i = 0; i < crossFadeTransitions.Count; i++)
                {
                    var transition = crossFadeTransitions[i];
                    
                    Dictionary<int, CrossFadeTransition> toStateDictionary = null;

                    if (!crossFadeTransitionsDictionary.TryGetValue(transition.fromStateIndex, out toStateDictionary))
                    {
                        toStateDictionary = new Dictionary<int, CrossFadeTransition>();
                        crossFadeTransitionsDictionary.Add(transition.fromStateIndex, toStateDictionary);
                    }

                    if (!toStateDictionary.ContainsKey(transition.toStateIndex))
                    {
                        toStateDictionary.Add(transition.toStateIndex, transition);
                    }
                }
            }

            /// <summary>
            /// A directed transition between two state indices with the duration passed to
            /// Animator.CrossFade.
            /// </summary>
            [System.Serializable]
            public class CrossFadeTransition
            {
                public int fromStateIndex;
                public int toStateIndex;
                public float crossFadeDuration = 0.2f;

                public CrossFadeTransition() { }
            }
        }

        #endregion

        #region Time

        [System.Serializable]
        public class AnimationTime
        {
            // Set the animation time (on start).
            // 1.0f = start animation at end.
            // 0.0f = start at begin.
            [SerializeField]
            public float				            startTime;
            /// <summary>
            /// When true, GetStartTime reads statesStartTimes by state index instead of the shared
            /// startTime.
            /// </summary>
            public bool overrideStartTimeByState;

            // Only used when animators are linked togetter in code.
            public AnimatorController parentAnimatorController;

            // Resize manually on upgrade.
            public List<float>		statesStartTimes = new List<float>();
            
            public AnimationTime() { }

            public float GetStartTime(int stateIndex)
            {
                if (overrideStartTimeByState)
                {
                    // stateIndex must be inside statesStartTimes; SetStartTime with the force flag
                    // pads it only to the state count at that moment.
                    return statesStartTimes[stateIndex];
                }

                return startTime;
            }

            public void SetStartTime(float startTime)
            {
                if (overrideStartTimeByState)
                {
                    // Set all states with the same value.
                    for (int i = 0; i < statesStartTimes.Count; i++)
                        statesStartTimes[i] = startTime;
                }

                // The shared value is always updated as well, so turning per-state times off keeps
                // the last value set.
                this.startTime = startTime;
            }

            public void SetStartTime(float startTime, int stateIndex)
            {
                if (overrideStartTimeByState)
                {
                    // Only that state's entry changes; the shared startTime is left as it was.
                    statesStartTimes[stateIndex] = startTime;
                    return;
                }

                this.startTime = startTime;
            }
        }
        #endregion

        #region Unity event functions
        void Awake()
        {
            // Builds the cross-fade lookup before any restart or play can read it.
            state.Awake();
        }

        #endregion

        #region On methodes
        protected override void OnRuntimeRestart()
        {
            // Configure values from Animation Collection.
            if (FirstRuntimeRestart)
            {
                // The first restart snapshots play, index and index-animation settings; later
                // restarts put them back.
                initialPlay = play;
                initialStateIndex = StateIndex;
                initialAnimateStateIndex = animateStateIndex;
                initialAnimatedStateIndex = animatedStateIndex;
            }
            else
            {
                play = initialPlay;
                // Restored through the StateIndex setter, which records a cross-fade duration and
                // may play the state at once.
                StateIndex = initialStateIndex;
                animateStateIndex = initialAnimateStateIndex;
                animatedStateIndex = initialAnimatedStateIndex;
            }

            // Replays from StartTime and freezes at speed 0; RuntimeUpdate applies the real speed
            // once playing.
            Play();
            SetAnimationSpeed(0);
        }

        protected override void OnPlay()
        {
            SetAnimationSpeed(Speed);
        }

		protected override void OnStop()
        {
            SetAnimationSpeed(0);
        }

        protected override void OnRewind()
        {
            // Rewinding replays from StartTime and keeps the current animator speed.
            Play();
        }

        void OnEnable()
        {
            if (animationComponent != null)
                animationComponent.enabled = true;

            // Before the first RuntimeRestart this snapshots settings; after it, every re-enable
            // also restores the recorded play and state values.
            OnRuntimeRestart();
        }

        void OnDisable()
        {
            if (animationComponent != null)
                animationComponent.enabled = false;
        }
        #endregion
        #region Private methodes
        void Play()
        {
            Play(StartTime);
        }

        void Play(float normalizedTime)
        {
            // Applies any animated index first, so the state played matches animatedStateIndex.
            UpdateStateIndexAnimation();

            var crossFadeDuration = state.CrossFadeDuration;

            var doCrossFade = crossFadeDuration > 0.0f;

            if (state.Override)
            {
                if (animator != null)
                {
                    if(doCrossFade)
                        animator.CrossFade(state.StateName, crossFadeDuration);
                    else
                        animator.Play(state.StateName, 0, normalizedTime);
                }
                else
                if (animationComponent != null)
                    PlayLegacyAnimation(normalizedTime);
            }
            else
            {
                if (animator != null)
                {
                    if (doCrossFade)
                        animator.CrossFade(state.StateName, crossFadeDuration);
                    else
                        animator.Play(0, 0, normalizedTime);
                }
                else
                if (animationComponent != null)
                    PlayLegacyAnimation(normalizedTime);
            }

            // Update(0) applies the new state and time without advancing, so the pose is correct
            // even at speed 0.
            if (animator != null)
                animator.Update(0);
        }

        void SetAnimationSpeed(float speed)
        {
            if (animator != null)
            {
                animator.speed = speed;
            }
            else
            if (animationComponent != null)
            {
                currentLegacyAnimationState.speed = speed;
            }
        }

        void PlayLegacyAnimation(float normalizedTime)
        {
            animationComponent.Play();

            // Cached on first use from the component's default clip, so later plays reuse that
            // clip's state.
            if (currentLegacyAnimationState == null)
                currentLegacyAnimationState = animationComponent[animationComponent.clip.name];

            currentLegacyAnimationState.normalizedTime = normalizedTime;
        }

        #endregion

        #region State Index Animation

        /// <summary>
        /// Returns true only when the floored animated index differs from the current one; e.g. 1.4
        /// then 1.9 change nothing, and 2.0 reports a change.
        /// </summary>
        bool UpdateStateIndexAnimation()
        {
            if (animateStateIndex)
            {
                var floorIndex = Mathf.FloorToInt(animatedStateIndex);
                if (StateIndex != floorIndex)
                {
                    StateIndex = floorIndex;
                    return true;
                }
            }

            return false;
        }

        #endregion
        UnityEngine.AnimationState currentLegacyAnimationState;

        /// <summary>
        /// Values recorded by the first OnRuntimeRestart and restored by later ones.
        /// </summary>
        bool initialPlay;
        int initialStateIndex;
        bool initialAnimateStateIndex;
        float initialAnimatedStateIndex;
    }
}
