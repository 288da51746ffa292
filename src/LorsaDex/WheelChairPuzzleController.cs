/*
 * Singleton that completes the puzzle once every wheelchair part's size controller has been in its
 * correct position for correctPositionDurationBeforeComplete seconds in a row. It then asks
 * StepController to move on after nextStepDelay. Completion happens only once, and tools read
 * Completed to stop acting afterwards.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/WheelChairPuzzleController")]
    public class WheelChairPuzzleController : MonoBehaviour
    {
        public float correctPositionDurationBeforeComplete = 1f;

        public float nextStepDelay;
        
		bool completed;
        /// <summary>
        /// Seconds the puzzle has been correct without a break. Any frame in which it is not
        /// correct resets this to zero.
        /// </summary>
        float correctPositionTime;

        private static WheelChairPuzzleController instance;

        /// <summary>
        /// Access singleton instance through this propriety.
        /// </summary>
        public static WheelChairPuzzleController Instance
        {
            get { return instance; }
        }

        public bool Completed { get {return completed;} }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                // A duplicate removes its whole GameObject and leaves the first instance
                // registered.
                Destroy(gameObject);
                return;
            }
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        void LateUpdate()
        {
            if (this.completed)
                return;

            if (IsPuzzleInCorrectPosition())
            {
                // Example: at the default of 1 second and 60 frames per second, about 60 correct
                // frames in a row are needed.
                correctPositionTime += Time.deltaTime;
                if (correctPositionTime >= correctPositionDurationBeforeComplete)
                {
                    // The flag is set before OnComplete, so the early return stops later frames
                    // from calling NextStep again.
                    this.completed = true;
                    OnComplete();
                }
            }
            else
            {
                correctPositionTime = 0;
            }
        }

        private bool IsPuzzleInCorrectPosition()
        {
            // An empty parts list counts as correct.
            foreach (WheelchairPart part in WheelchairPartManager.Instance.parts)
            {
                if (!part.sizeController.InCorrectPosition)
                    return false;
            }
            return true;
        }

        void OnComplete()
        {
            StepController.Instance.NextStep(nextStepDelay);
        }
    }
}
