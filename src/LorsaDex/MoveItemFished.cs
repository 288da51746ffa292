/*
 * Moves fished letters to a random spot on the segment between two transforms. ElementMovedTo
 * records the letter, counts it, triggers WaitMovingLetter and freezes distance checks on the
 * other letters. Update waits until the animator's base layer is in the Origin state, then removes
 * the letter's OnObjectCloseMoveMyself and starts the move coroutine. After the move,
 * AllLettersFished fires once the count reaches the list size, CanMoveLetter fires, and distance
 * checks are turned back on for every letter.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using selsavio;
using UnityEngine.UI;

namespace LorsaDex
{
    public class MoveItemFished : MonoBehaviour
    {
        public Transform objectTransform1;
        public Transform objectTransform2;

        public List<Letter> lettersToFish;

        public Animator animToTrigger;
        public Animator animToTriggerForFinish;

        /// <summary>
        /// Filled from the list size in Start.
        /// </summary>
        private int numberItemToFish = 0;
        private int indexItemToFish = 0;
        public float lerpTime = 1f;

        private GameObject letterToMove;
        private bool isMovingLetter;

        void Start()
        {
            numberItemToFish = lettersToFish.Count;

            if (numberItemToFish == 0)
            {
                Debug.LogWarning("Move Item Fished : no letters");
            }
            if (objectTransform1 == null)
            {
                Debug.LogWarning("Move Item Fished : transform to move null");
            }
            if (objectTransform2 == null)
            {
                Debug.LogWarning("Move Item Fished : transform to move null");
            }
        }

        void Update()
        {
            // While a move runs, the flag keeps a second coroutine from starting.
            if (!isMovingLetter)
            {
                if (letterToMove != null)
                {
                    if (animToTrigger.GetCurrentAnimatorStateInfo(0).IsName("Origin"))
                    {
                        OnObjectCloseMoveMyself OnObjectCloseMoveMyself = letterToMove.GetComponent<OnObjectCloseMoveMyself>();

                        if (OnObjectCloseMoveMyself != null)
                        {
                            // Destroyed here, so the re-enable loop after the move finds no
                            // component on this letter.
                            Destroy(OnObjectCloseMoveMyself);
                        }

                        StartCoroutine(MoveObjectTotransform());
                    }
                }
            }
        }

        public void ElementMovedTo(GameObject letterObject)
        {
            letterToMove = letterObject;
            // The letter is counted on arrival, not after its move finishes.
            indexItemToFish++;
            animToTrigger.SetTrigger("WaitMovingLetter");

			OnObjectCloseMoveMyself componentAdd = letterToMove.GetComponent<OnObjectCloseMoveMyself>();
			if (componentAdd != null)
			{
				foreach (Letter letter in lettersToFish)
				{
					OnObjectCloseMoveMyself component = letter.GetComponent<OnObjectCloseMoveMyself>();
					// Only the other letters are frozen; the arriving letter's own component is
					// left as it is.
					if (component && component != componentAdd)
					{
						component.canCheckDistance = false;
					}
				}
			}
        }

        IEnumerator MoveObjectTotransform()
        {
            isMovingLetter = true;
            float currentLerpTime = 0;

            Vector3 startPos = letterToMove.transform.position;
            Vector3 endPos = objectTransform1.position;
            // The end point lies at a random distance along the line from transform1 toward
            // transform2. For example, if they are 4 apart, a roll of 1 puts the end point a
            // quarter of the way along.
            endPos += (objectTransform2.position - objectTransform1.position).normalized * Random.Range(0, Vector3.Distance(objectTransform2.position , objectTransform1.position));
            
            while (currentLerpTime < lerpTime)
            {
                // The move is linear over lerpTime seconds, with perc equal to elapsed time
                // divided by lerpTime.
                float perc = currentLerpTime / lerpTime;
                letterToMove.transform.position = Vector3.Lerp(startPos, endPos, perc);
                currentLerpTime += Time.deltaTime;
                yield return null;
            }

            // For example, with three letters, the move that follows the third arrival fires
            // AllLettersFished.
            if (indexItemToFish >= numberItemToFish)
            {
                if (animToTrigger)
                {
                    animToTrigger.SetTrigger("AllLettersFished");
                }
                if (animToTriggerForFinish != null)
                {
                    animToTriggerForFinish.SetTrigger("AllLettersFished");
                }
            }

            animToTrigger.SetTrigger("CanMoveLetter");

            foreach (Letter letter in lettersToFish)
            {
                OnObjectCloseMoveMyself componentLetter = letter.GetComponent<OnObjectCloseMoveMyself>();

                if (componentLetter)
                {
                    componentLetter.canCheckDistance = true;
                }
            }
            // Clearing the letter and the flag lets Update pick up the next arrival.
            letterToMove = null;
            isMovingLetter = false;
        }
    }
}
