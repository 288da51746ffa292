/*
 * Sets the volume of a scroll sound, started when the component is enabled, from how fast the menu
 * moves. Each LateUpdate after the first adds three speeds: the content's vertical position
 * change, its height change, and what Menu_ScrollViewLetterMoveSound_Extern instances reported
 * through AddVelocity. It maps the sum from the range velocityMin to velocityMax onto 0 to
 * volumeMax and damps the audio volume toward that value. The first frame only records the
 * starting position and height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/Menu_ScrollViewLetterMoveSound")]
    public class Menu_ScrollViewLetterMoveSound : LetterBehaviourBase
    {
        public AudioSource audioSourceComponent;
        public ScrollRect scrollRect;

        public float volumeMax = 0.02f;
        public float velocityMin;
        public float velocityMax = 1500;
        public float smoothTime = 0.05f;

        float VerticalPosition
        {
            get {
                return scrollRect.content.localPosition.y;
            }
        }

        float Height
        {
            get {
                return scrollRect.content.rect.height;
            }
        }
        
        public void AddVelocity(float velocity)
        {
            velocityExtern += velocity;
        }

        #region Private Area

        void OnEnable()
        {
            // Starts silent so the volume rises only with movement.
            audioSourceComponent.volume = 0f;
            audioSourceComponent.Play();
            firstUpdate = true;
        }

        void LateUpdate() 
        {
            if (firstUpdate) {
                lastVerticalPosition = VerticalPosition;
                lastHeight = Height;
                firstUpdate = false;
            }
            else {
                var velocityPosition = Mathf.Abs(VerticalPosition - lastVerticalPosition) / Time.deltaTime;
                lastVerticalPosition = VerticalPosition;
                debug_velocityPosition = velocityPosition;

                var velocityHeight = Mathf.Abs(Height - lastHeight) / Time.deltaTime;
                lastHeight = Height;
                debug_velocityHeight = velocityHeight;
                debug_velocityExtern = velocityExtern;

                float velocity = velocityPosition + velocityHeight + velocityExtern;
                debug_velocity = velocity;

                // With the defaults, a velocity of 750 gives t = 0.5 and a volume of 0.01.
                // Anything above 1500 is capped at 0.02.
                float t = Mathf.Clamp01(Mathf.InverseLerp(velocityMin, velocityMax, velocity));
                float volume = t * volumeMax;

                audioSourceComponent.volume = Mathf.SmoothDamp(audioSourceComponent.volume, volume, ref currentVolumeSmoothVelocity, smoothTime);
            }

            // The external sum is reset every frame. AddVelocity calls that arrive after this
            // LateUpdate count toward the next frame.
            velocityExtern = 0f;
        }

        /// <summary>
        /// These fields only mirror the last computed values.
        /// </summary>
        public float debug_velocityPosition;
        public float debug_velocityHeight;
        public float debug_velocityExtern;
        public float debug_velocity;

        float currentVolumeSmoothVelocity;
        float lastVerticalPosition;
        float lastHeight;
        float velocityExtern;
        bool firstUpdate = true;
        #endregion Private Area

    } // Menu_ScrollViewLetterMoveSound
} // namespace LorsaDex
