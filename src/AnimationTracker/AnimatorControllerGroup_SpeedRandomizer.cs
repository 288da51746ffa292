/*
 * At Awake, gives each controller in the group its own random SpeedScale between minSpeed and
 * maxSpeed, e.g. 0.9 and 1.2, so identical animations run out of step.
 */
using UnityEngine;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/AnimatorControllerGroup_SpeedRandomizer")]
    public class AnimatorControllerGroup_SpeedRandomizer : MonoBehaviour
    {
        public AnimatorControllerGroup		group;
        public float minSpeed = 0.75f;
        public float maxSpeed = 1.25f;

        void Awake()
        {
            foreach(var controller in group.AnimatorControllers)
            {
                controller.SpeedScale = Random.Range(minSpeed, maxSpeed);
            }
        }
    }
}
