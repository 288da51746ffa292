/*
 * Pour control for the watering can. Once the letter cluster finishes assembling, pressing any of
 * its letters cross-fades to the pour animation and releasing cross-fades back. When the linked
 * PlantGrowth completes, the can returns and pouring is refused from then on.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/WateringCan_PourOnClick")]
    public class WateringCan_PourOnClick : LetterClusterBehaviourBase
    {
        public Animator animator;
        public PlantGrowth plantGrowth;
        private bool cantPour;
        public float pourTransitionDuration = 0.1f;
        public float stopPouringTransitionDuration = 0.1f;


        public override void OnLetterClusterAssemble_End()
        {
            StartListenClick();
        }

        void Awake()
        {
            // plantGrowth is optional; without it the can never locks.
            if (plantGrowth != null)
            {
                plantGrowth.onPlantGrowthComplete += OnPlantGrowthComplete;
            }
        }

        void OnDestroy()
        {
            if(plantGrowth != null)
            {
                plantGrowth.onPlantGrowthComplete -= OnPlantGrowthComplete;
            }
            // Also runs when assembly never ended, because removing handlers that were never added
            // does nothing.
            StopListenClick();
        }

        private void StartListenClick()
        {
            foreach (Letter letter in LetterCluster.LettersToAssemble)
            {
                letter.onLetterDown += OnPress;
                letter.onLetterUp += OnRelease;
            }
        }

        private void StopListenClick()
        {
            foreach (Letter letter in LetterCluster.LettersToAssemble)
            {
                letter.onLetterDown -= OnPress;
                letter.onLetterUp -= OnRelease;
            }
        }

        private void OnPlantGrowthComplete()
        {
            // The can reverses first and then locks, so it returns even when stopped mid-pour.
            PlayReverse();
            cantPour = true;
        }

        private void OnPress(Letter letter, Vector3 cursor)
        {
            Play();
        }

        private void OnRelease(Letter letter)
        {
            PlayReverse();
        }

        private void Play()
        {
            // Only pouring is blocked; a release can still reverse the can.
            if (cantPour) return;
            // The target state starts at the current normalized time clamped to 0–1, so the pour
            // continues from the current tilt.
            animator.CrossFade("PourWatercan", pourTransitionDuration, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            animator.SetFloat("speed", 1f);
        }

        private void PlayReverse()
        {
            animator.CrossFade("PourWatercanInverse", stopPouringTransitionDuration, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            animator.SetFloat("speed", -1f);
        }
    }
}
