using UnityEngine;

namespace LorsaDex
{
    /**
     * This script is used by launchStory.anim animations to
     * action when the launch story has end at the end of the animation
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeAnimationEvent_InterludeEnd")]
    public class InterludeAnimationEvent_InterludeEnd : MonoBehaviour
    {
        public void InterludeEnd()
        {
            InterludeStateManager.Instance.NotifyInterludeEnd();
        }
    }
}
