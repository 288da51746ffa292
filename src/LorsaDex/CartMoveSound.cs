/*
 * Fades a looping sound with the cart's horizontal speed, up to the volume the source had at
 * Awake, and eases it to silence while the cart is off the ground.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CartMoveSound")]
    public class CartMoveSound : MonoBehaviour
    {
        public float velocity_Min = 1f;
        public float velocity_Max = 5f;
        public float smoothTime = 0.25f;

        public CartGroundedState groundedState;
        public Rigidbody2D rigidbodyComponent;
        public AudioSource audioSource_Loop;

        public float debug_velocity;

        private float initialVolume;
        private float currentSmoothVelocity;

        void Awake()
        {
            initialVolume = audioSource_Loop.volume;
            // The authored volume becomes the ceiling, and playback starts silent.
            audioSource_Loop.volume = 0;
        }

        void Update()
        {
            float velocity = Mathf.Abs(rigidbodyComponent.velocity.x);
            debug_velocity = velocity;
            // With min 1 and max 5, a speed of 3 gives 0.5, which is half the initial volume.
            // Speeds outside that range give 0 or 1.
            float percent = Mathf.Clamp01(Mathf.InverseLerp(velocity_Min, velocity_Max, velocity));
            float targetVolume = initialVolume * percent;

            if (!groundedState.Grounded)
                targetVolume = 0;

            // SmoothDamp eases the volume toward the target over roughly smoothTime seconds.
            // currentSmoothVelocity carries its state from one frame to the next.
            audioSource_Loop.volume = Mathf.SmoothDamp(audioSource_Loop.volume, targetVolume, ref currentSmoothVelocity, smoothTime);
        }
    }
}
