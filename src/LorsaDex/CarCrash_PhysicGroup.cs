/*
 * Passes the begin and end of a crash animation to each CarCrash_PhysicPart collected at Awake. At
 * the end, each part is moved under crashedPartRoot before physics takes it over.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CarCrash_PhysicGroup")]
    public class CarCrash_PhysicGroup : MonoBehaviour
    {
        public Transform crashedPartRoot;
        CarCrash_PhysicPart[] parts;


        public void OnBeginCrashAnimation()
        {
            foreach (CarCrash_PhysicPart part in parts)
            {
                part.OnBeginCrashAnimation();
            }
        }

        public void OnEndCrashAnimation()
        {
            foreach (CarCrash_PhysicPart part in parts)
            {
                // Passing true keeps the part's world position, rotation and scale when its parent
                // changes.
                part.transform.SetParent(crashedPartRoot, true);
                part.OnEndCrashAnimation();
            }
        }

        void Awake()
        {
            // The parts are collected once, so a part added later gets no notifications.
            parts = GetComponentsInChildren<CarCrash_PhysicPart>();
        }
    }
}
