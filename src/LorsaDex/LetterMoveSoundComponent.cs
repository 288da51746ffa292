/*
 * Gives a letter a move sound that is always active. Its pitch comes from the summed area of its
 * child 2D colliders plus areaOffset.
 */
using UnityEngine;


namespace LorsaDex {
	[AddComponentMenu("LorsaDex/LetterMoveSoundComponent")]
	public class LetterMoveSoundComponent : LetterBehaviourBase
	{
		public LetterMoveSound moveSound = null;
		public float areaOffset = 0;
		
		public float volumeScale = 1f;
        public bool useCollidersArea = true;
		
		void Awake()
		{
			moveSound = LetterMoveSound.CreateLetterMoveSound(gameObject, GetArea (), volumeScale);
			moveSound.Active = true;
		}
		
		
		float GetArea()
		{
			float maxAreaLetter = 0;

            // With useCollidersArea off, the area is just areaOffset. Otherwise the areas of all
            // child colliders are added together.
            if (useCollidersArea)
            {
                Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
                foreach (var collider in colliders)
                {
                    maxAreaLetter += LorsaDex.Letter.GetArea(collider);
                }
            }
			
			return maxAreaLetter + areaOffset;
		}
	}

}
