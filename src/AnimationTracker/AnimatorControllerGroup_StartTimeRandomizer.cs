/*
 * At Awake, gives each controller in the group a random normalized start time between minStartTime
 * and maxStartTime. AllState mode sets it through StartTime, which also overwrites every per-state
 * entry already present. OneState mode turns per-state start times on and sets only the entry for
 * stateIndex, leaving the other states at their current values.
 */
using UnityEngine;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/AnimatorControllerGroup_StartTimeRandomizer")]
    public class AnimatorControllerGroup_StartTimeRandomizer : MonoBehaviour
    {
        public AnimatorControllerGroup		group;
        public float minStartTime;
        public float maxStartTime = 1;
        public EMode mode;
        public int stateIndex;
        
        void Awake()
        {
            foreach(var controller in group.AnimatorControllers)
            {
                switch (mode)
                {
                    case EMode.AllState :
                        controller.StartTime = Random.Range(minStartTime, maxStartTime);
                        break;

                    case EMode.OneState :
                        controller.SetStartTime(Random.Range(minStartTime, maxStartTime), stateIndex, true);
                        break;
                }
            }
        }

        public enum EMode
        {
            AllState,
            OneState
        }
    }
}
