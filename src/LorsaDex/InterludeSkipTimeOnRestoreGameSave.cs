using UnityEngine;

namespace LorsaDex
{
    /**
     * Sometimes we need, when loading a game saven to adapt the animation to already
     * played on a specified length. 
     * Display gnt to let player click and animation has too much time to display.
     */
    [AddComponentMenu("LorsaDex/InterludeSkipTimeOnRestoreGameSave")]
    public class InterludeSkipTimeOnRestoreGameSave : MonoBehaviour
    {
        /**
         * The start time to use.
         */
        public float startTimeOnRestorGameSave = 0;

        private Animator animator;

        // MonoBehaviour ==========================
        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            if (SceneController.Instance.JustRestoredGameSave)
            {
                float startTime = startTimeOnRestorGameSave / animator.GetCurrentAnimatorStateInfo(0).length;
                animator.Play(0, 0, startTime);
            }
        }
    }
}
