/*
 * Watches for mouse idleness after the opening section of story 1. It fires the animator's Blink
 * trigger on the first move or press after at least inactivityDurationTreshold idle seconds.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/RestartDemoButtonBlinkController")]
	public class RestartDemoButtonBlinkController : MonoBehaviour
	{

        public Animator blinkAnimator;

        public float inactivityDurationTreshold = 10;

        private float elapsedTimeSinceLastActivity;

        private Vector2 lastMousePosition;

        private bool inactif;

        private bool CanCheckInactivity
        {
            get
            {
                if (SceneController.Instance.StoryIndex > 1)
                {
                    return true;
                }
                if (SceneController.Instance.ChapterIndex > 8)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Idle means the mouse is where it was last frame and the left button is not held, and any
        /// activity resets the timer. inactif latches once the threshold is reached, so with a
        /// threshold of 10, idling 12 seconds and then moving gives exactly one Blink.
        /// </summary>
        private void Update()
        {
            Vector2 mousePosition = Input.mousePosition;
            if (CanCheckInactivity)
            {
                if (lastMousePosition == mousePosition && !Input.GetMouseButton(0))
                {
                    if (!inactif)
                    {
                        elapsedTimeSinceLastActivity += Time.deltaTime;
                        if (elapsedTimeSinceLastActivity >= inactivityDurationTreshold)
                        {
                            inactif = true;
                        }
                    }
                }
                else
                {
                    elapsedTimeSinceLastActivity = 0;

                    if (inactif)
                    {
                        inactif = false;
                        blinkAnimator.SetTrigger("Blink");
                    }
                }
            }
            lastMousePosition = mousePosition;
        }
    }
}
