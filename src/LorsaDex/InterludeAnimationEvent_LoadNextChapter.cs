using UnityEngine;

namespace LorsaDex
{
    /**
     * This script is used by launchStory.anim animations to
     * action the SceneController to load the next level at the end of the animation
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeAnimationEvent_LoadNextChapter")]
    public class InterludeAnimationEvent_LoadNextChapter : MonoBehaviour
    {
        public void LoadNextChapter()
        {
            SceneController.Instance.LoadNextChapter();
        }
    }
}
