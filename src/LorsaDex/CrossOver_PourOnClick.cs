/*
 * Tilts a watering can while any letter of the cluster is held down. A press cross-fades to the
 * pour animation with speed 1, and a release cross-fades to the inverse animation with speed -1.
 * Listening runs from OnStart to OnStartEnd. Once the plant finishes growing, the can returns and
 * further pours are refused until the scene starts again.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CrossOver_PourOnClick")]
    public class CrossOver_PourOnClick : SceneBehaviour
    {
        public Animator animator;
        public LetterCluster letterCluster;
		
        /// <summary>
        /// Set when growth completes and cleared on scene start. Only Play checks it, so a release
        /// can still reverse the can.
        /// </summary>
        private bool cantPour;
        public float pourTransitionDuration = 0.1f;
        public float stopPouringTransitionDuration = 0.1f;

        public void OnPlantGrowthComplete()
        {
            PlayReverse();
            cantPour = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            StartListenClick();
        }

        protected override void OnStartEnd()
        {
            base.OnStartEnd();
            StopListenClick();
        }

        protected override void OnStartScene()
        {
            base.OnStartScene();
            cantPour = false;
        }
		
        private void StartListenClick()
        {
            foreach (Letter letter in letterCluster.LettersToAssemble)
            {
                letter.onLetterDown += OnPress;
                letter.onLetterUp += OnRelease;
            }
        }

        private void StopListenClick()
        {
            foreach (Letter letter in letterCluster.LettersToAssemble)
            {
                letter.onLetterDown -= OnPress;
                letter.onLetterUp -= OnRelease;
            }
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
            if (cantPour) return;
            // The target state starts at the current state's normalized time clamped to 0–1, so a
            // half-poured can continues from 0.5 rather than snapping to an end.
            animator.CrossFade("PourWatercan", pourTransitionDuration, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            animator.SetFloat("speed", 1f);
        }

        private void PlayReverse()
        {
            animator.CrossFade("PourWatercanInverse", stopPouringTransitionDuration, 0, Mathf.Clamp01(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            // The negative speed parameter goes with the inverse state.
            animator.SetFloat("speed", -1f);
        }
    }
}
