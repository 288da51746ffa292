/*
 * Keeps a move sound active only while its letter's cluster is assembling.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LetterMoveSound")]
    public class LetterBehaviour_MoveSound : LetterBehaviourBase
    {
        public LetterMoveSound moveSound;

        protected override void OnAssembling_Begin()
        {
            moveSound.Active = true;
        }
        protected override void OnAssembling_End()
        {
            moveSound.Active = false;
        }

        void Awake()
        {
            // Needs the Letter's area already computed; Letter.Awake computes it before adding
            // this component.
            moveSound = LetterMoveSound.CreateLetterMoveSound(gameObject, GetComponent<Letter>().Area, 1f);
        }
    }
}
