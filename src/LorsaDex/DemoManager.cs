/*
 * Runs a demo flow on top of SceneController. A left-button release while in story 1 at chapter 8
 * or below jumps to story 1 chapter 9. Otherwise an idle timer reloads the game once the mouse has
 * neither moved nor been held down for inactivityTimeBeforeReload seconds.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/DemoManager")]
	public class DemoManager : MonoBehaviour
	{

        /// <summary>
        /// True in any story after 1 or from chapter 9 on, so story 1 chapter 5 gives false.
        /// </summary>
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
        
		void Awake()
		{
			Destroy(gameObject);
		}

        public float inactivityTimeBeforeReload = 10;

        float elapsedTimeSinceLastActivity;

		Vector2 lastMousePosition;

		bool inactif;

		void Update()
		{
            if (SceneController.Instance.StoryIndex == 1 && SceneController.Instance.ChapterIndex <= 8 && Input.GetMouseButtonUp(0))
            {
                SceneController.Instance.LaunchChapter(1, 9);
            }
            else
            {
                UpdateInactivityCheck();
            }
		}

        /// <summary>
        /// lastMousePosition is updated even while the check is off, so the first checked frame
        /// compares against a current position. inactif blocks a second reload during the same idle
        /// period until the mouse moves or is pressed.
        /// </summary>
        void UpdateInactivityCheck()
        {
            Vector2 mousePosition = Input.mousePosition;
            if (CanCheckInactivity)
            {
                if (lastMousePosition == mousePosition && !Input.GetMouseButton(0))
                {
                    if (!inactif)
                    {
                        elapsedTimeSinceLastActivity += Time.deltaTime;
                        if (elapsedTimeSinceLastActivity >= inactivityTimeBeforeReload)
                        {
                            inactif = true;
                            SceneController.Instance.ReloadGame();
                        }
                    }
                }
                else
                {
                    elapsedTimeSinceLastActivity = 0;

                    if (inactif)
                    {
                        inactif = false;
                    }
                }
            }
            lastMousePosition = mousePosition;
        }
	}
}
