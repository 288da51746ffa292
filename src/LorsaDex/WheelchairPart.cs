/*
 * Links a wheelchair part's picking collider to its size controller.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/WheelchairPart")]
    public class WheelchairPart : MonoBehaviour
    {
        public Collider2D pickingCollider;
        public WheelChairPartSizeControllerBase sizeController;
    }
}
