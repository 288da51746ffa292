/*
 * Fires once when something enters its trigger. It moves the drop effect to the entering body's x,
 * plays the drop sound, shows the effect and advances the step after nextStepDelay.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/DropBottleTrigger")]
    public class DropBottleTrigger : MonoBehaviour
    {
        [Serializable]
        public class BottleSound
        {
            public AudioClip audioClip;
            public float delay = 0f;
            public float volume = 1f;

            public void PlaySound()
            {
                UniAudio.AudioManager.Instance.PlaySound(audioClip, volume, delay);
            }
        }

        public GameObject dropFx;
        public float nextStepDelay;
        public BottleSound dropBottleSound;
        private bool triggered;

        void OnTriggerEnter2D(Collider2D collider)
        {
            // Only the first entry counts; later ones return at once.
            if (triggered) return;
            triggered = true;

            Vector3 position = dropFx.transform.position;
            // Takes x from the attached rigidbody and keeps the effect's own y and z.
            position.x = collider.attachedRigidbody.transform.position.x;

            dropBottleSound.PlaySound();
            dropFx.transform.position = position;
            dropFx.SetActive(true);

            StepController.Instance.NextStep(nextStepDelay);
        }

        void Awake()
        {
            // Hidden at start, so the effect appears only on a drop.
            dropFx.SetActive(false);
        }

    }
}
