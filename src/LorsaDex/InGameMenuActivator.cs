/*
 * At Start, shows activationRoot only when the book is in the Story state with StoryIndex of at
 * least 2 and ChapterIndex of at least 1. It is not re-evaluated afterwards.
 */
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class activate a gameobject if the ingame menu is allowed
     */
    [AddComponentMenu("LorsaDex/InGameMenuActivator")]
    public class InGameMenuActivator : MonoBehaviour
    {
        public GameObject activationRoot;

        public bool MustBeActive
        {
            get
            {
                SceneController controller = SceneController.Instance;

                if(controller.BookState != EBookState.Story)
                {
                    return false;
                }

                // For example, StoryIndex 3 with ChapterIndex 0 returns false here, while
                // StoryIndex 2 with ChapterIndex 1 passes both checks.
                if(controller.StoryIndex >= 2 && controller.ChapterIndex <= 0)
                {
                    return false;
                }

                if(controller.StoryIndex <= 1)
                {
                    return false;
                }

                return true;
            }
        }

        private void Start()
        {
            activationRoot.SetActive(MustBeActive);
        }
    }
}
