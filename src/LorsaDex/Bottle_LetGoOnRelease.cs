/*
 * While its step is active, listens for the release of any letter in the cluster. On release it
 * blocks further dragging and adds a Rigidbody2D, which hands the object's motion to 2D physics.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Bottle_LetGoOnRelease")]
    public class Bottle_LetGoOnRelease : StepBehaviour_ActivityBase
    {
        [SerializeField]
        private LetterCluster letterCluster;
        [SerializeField]
        private MoveLetterCluster moveLetterCluster;

        public LetterCluster LetterCluster
        {
            get { return letterCluster; }
        }

        protected override void OnActiveChange(bool active)
        {
            // Outside play mode no handlers are attached, so activation changes in the editor
            // subscribe nothing.
            if (!Application.isPlaying) return;
            if (active)
            {
                StartListenClick();
            }
            else
            {
                StopListenClick();
            }
        }

        void OnDestroy()
        {
            // Unsubscribing on destroy keeps the letters from calling into a destroyed component.
            StopListenClick();
        }
        private void StartListenClick()
        {
            foreach (Letter letter in LetterCluster.LettersToAssemble)
            {
                letter.onLetterUp += OnRelease;
            }
        }

        private void StopListenClick()
        {
            foreach (Letter letter in LetterCluster.LettersToAssemble)
            {
                letter.onLetterUp -= OnRelease;
            }
        }

        private void OnRelease(Letter letter)
        {
            moveLetterCluster.BlockDragging();
            // A Rigidbody2D puts the object under gravity, so it drops from where it was let go.
            gameObject.AddComponent<Rigidbody2D>();
        }
    }


}
