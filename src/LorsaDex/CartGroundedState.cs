/*
 * On each physics step, marks the cart as grounded if at least one listed sensor finds ground on
 * the groundedFilter layers. Grounded returns the result of the latest step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CartGroundedState")]
    public class CartGroundedState : MonoBehaviour
    {
        public List<CartGroundSensor> sensors;

        bool grounded;

        public LayerMask groundedFilter;

        public bool Grounded { get { return grounded; } }

        void FixedUpdate()
        {
            // The flag is reset first, so an empty list or no hit leaves it false. The loop stops
            // at the first hit.
            grounded = false;
            foreach (CartGroundSensor sensor in sensors)
            {
                if (sensor.CheckGround(groundedFilter))
                {
                    grounded = true;
                    return;
                }
            }
        }
    }
}
