/*
 * Abstract base that turns inspector flags into play, stop and rewind callbacks for animated
 * subclasses. While the application plays and time is not paused, LateUpdate runs RuntimeUpdate.
 * RuntimeUpdate calls Play or Stop when the play flag differs from the running state, calls Rewind
 * when the rewind flag turns on, and then calls OnRuntimeUpdate. OnStartLevel calls
 * RuntimeRestart, which records speed settings on its first call and restores them on later calls
 * before handing off to OnRuntimeRestart. Speed combines a base value that can be animated, a
 * scale and, in one mode, a parent Animator's speed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/AnimatableBehaviour")]
    public abstract class AnimatableBehaviour : MonoBehaviour
    {
        /// <summary>
        /// A level, not a trigger: keeping it true keeps playing, and setting it false stops on the
        /// next update.
        /// </summary>
        public bool					        play;
        /// <summary>
        /// Only the change from false to true rewinds; it must be cleared and set again to rewind a
        /// second time.
        /// </summary>
        public bool					        rewind;
        /// <summary>
        /// When true, every read of Speed first copies animatedSpeed into speed.value, so an
        /// animation can drive animatedSpeed.
        /// </summary>
        public bool                         animateSpeed;
        [SerializeField]
        public List<AnimatableBehaviour>    children = new List<AnimatableBehaviour>();
        public AnimationSpeed               speed = new AnimationSpeed();
        public float				        animatedSpeed = 1.0f;
        
        bool					            runtimePlaying;
        bool					            rewindWasEnabled;
        bool					            editionAnimationMode;
        /// <summary>
        /// True until the first RuntimeRestart finishes; it also decides whether
        /// SetRuntimeTimeOffset queues its value.
        /// </summary>
        bool                                firstRuntimeRestart = true;
        /// <summary>
        /// Offset queued by SetRuntimeTimeOffset before the first restart and replayed once at its
        /// end.
        /// </summary>
        bool					            mustSetRuntimeOffset;
        float					            runtimeOffsetToSet;
        float                               initialSpeed;
        bool                                initialAnimateSpeed;
        float                               initialAnimatedSpeed;
        bool						        editorPlaying;

        void OnStartLevel(bool firstStart)
        {
            RuntimeRestart();
        }

        public float Speed
        {
            get 
            {
                // Reading Speed has a side effect: it may overwrite speed.value from
                // animatedSpeed.
                UpdateSpeedAnimation();
                return speed.Speed; 
            }
        }

        public float SpeedScale
        {
            get
            {
                return speed.SpeedScale;
            }

            set
            {
                speed.SpeedScale = value;
            }
        }

        public bool RuntimePlaying { get { return runtimePlaying; } }
        public bool EditorAnimationMode { get { return editionAnimationMode; } }
        public bool EditorPlaying { get { return editorPlaying; } }
        protected bool FirstRuntimeRestart { get { return firstRuntimeRestart; } }

        public virtual bool CanPlayInEditor { get { return true; } }

        public void RuntimeRestart()
        {
            // Configure values from Animation Collection.
            if (firstRuntimeRestart)
            {
                // The first call snapshots the current settings as this level's starting values.
                initialSpeed = speed.value;
                initialAnimateSpeed = animateSpeed;
                initialAnimatedSpeed = animatedSpeed;
            }
            else
            {
                // Later calls undo runtime changes; e.g. a speed animated down to 0.3 returns to a
                // recorded 1.0.
                speed.value = initialSpeed;
                animateSpeed = initialAnimateSpeed;
                animatedSpeed = initialAnimatedSpeed;
            }

            // OnRuntimeRestart runs while FirstRuntimeRestart is still true, so subclasses can
            // take their own snapshots in the same call.
            OnRuntimeRestart();

            firstRuntimeRestart = false;

            // Set offset.
            if (mustSetRuntimeOffset)
            {
                // firstRuntimeRestart is already false here, so the base SetRuntimeTimeOffset
                // returns at once and only an override acts on the queued offset.
                SetRuntimeTimeOffset(runtimeOffsetToSet);
                mustSetRuntimeOffset = false;
            }
        }

        public void ResetToFirstFrameEditor()
        {
            // A subclass that cannot play in the editor skips its own reset, but its children are
            // still reset.
            if(CanPlayInEditor)
                SetAnimationTime(0);
            ResetChildrenToFirstFrameEditor();
        }

        void ResetChildrenToFirstFrameEditor()
        {
            for (int i = 0; i < children.Count; i++)
            {
                var child = children[i];
                
                if (child != null)
                    child.ResetToFirstFrameEditor();
            }
        }

        /// <summary>
        /// Frame time scaled by the combined speed; e.g. 0.02 s at speed 0.5 gives 0.01.
        /// </summary>
        protected float DeltaTime { get { return Time.deltaTime * Speed; } }

        #region On methodes.

        protected virtual void OnPlay() { }
        protected virtual void OnStop() { }
        protected virtual void OnRewind() { }
        protected virtual void OnRuntimeUpdate() { }
		protected virtual void OnRuntimeRestart() { }

        protected virtual void SetRuntimeTimeOffset(float timeOffset)
        {
            // Object not ready.
            if (!firstRuntimeRestart)
                return;

            // Waintinf to be restart.
            mustSetRuntimeOffset = true;
            runtimeOffsetToSet = timeOffset;
        }

        protected virtual void SetAnimationTime(float animationTime) { }

        protected virtual void OnStartEditorPlaying() { }
        /// <summary>
        /// By default, stopping editor playback returns the animation to time 0.
        /// </summary>
        protected virtual void OnStopEditorPlaying() { SetAnimationTime(0.0f); }
        protected virtual void OnEditorUpdate() { }
        protected virtual void OnEditorUpdate_OnSelectStartPlayTime(ref float startPlayTime, float animationTime) { }
        protected virtual void OnEditorUpdate_OnSetPlayTime(float startPlayTime, float animationTime, ref float playTime) { }

        #endregion

        void LateUpdate()
        {
            // Edit mode never reaches RuntimeUpdate, so play and rewind act only in play mode.
            if (Application.isPlaying && selsavio.gkTime.Paused == false)
                RuntimeUpdate();
        }

        void UpdateSpeedAnimation()
        {
            if (animateSpeed)
            {
                speed.value = animatedSpeed;
            }
        }

        void Play()
		{
			runtimePlaying = true;
			OnPlay();
		}
		
		void Stop()
		{
			runtimePlaying = false;
			OnStop();
		}

        void Rewind()
        {
            OnRewind();
        }

        void RuntimeUpdate()
        {
            // Play and Stop fire only on a mismatch, so each is called once per change of the play
            // flag.
            if (runtimePlaying)
            {
                if (play == false)
                    Stop();
            }
            else
            {
                if (play)
                    Play();
            }

            if (rewindWasEnabled == false && rewind)
                Rewind();
            rewindWasEnabled = rewind;

            OnRuntimeUpdate();
        }

        /// <summary>
        /// Speed settings, kept as a serializable object so they appear in the inspector.
        /// </summary>
        [System.Serializable]
        public class AnimationSpeed
        {
            // Set the animation value.
            // 1.0f = normal speed
            // 0.0f = pause
            public Mode mode;
            public Animator parentAnimator;

            // Just basic access to the speed (without multiplication..).
            public float value = 1.0f;
            /// <summary>
            /// RuntimeRestart does not touch this separate multiplier, so a scale set through
            /// SpeedScale survives level restarts.
            /// </summary>
            public float speedScale = 1.0f;

            public AnimationSpeed() { }

            public float Speed
            {
                get 
                {
                    // Without a parent Animator this mode falls back to value × scale; e.g. parent
                    // 2, value 1 and scale 0.75 give 1.5.
                    if (mode == Mode.MultiplyByParentSpeed && parentAnimator != null)
                        return parentAnimator.speed * value * speedScale;
                    return value * speedScale;
                }
            }

            public float SpeedScale
            {
                get
                {
                    return speedScale;
                }
                set
                {
                    speedScale = value;
                }
            }
            
            public enum Mode
            {
                MultiplyByParentSpeed,
                GlobalSpeed
            }
        }
    }
}
