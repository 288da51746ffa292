/*
 * Links a seed's collider to its body and to the apple it came from, for receivers that read them
 * on contact.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CrossOver_SeedCollider")]
    public class CrossOver_SeedCollider : MonoBehaviour
    {
        public Rigidbody2D body;
        public CrossOver_Apple apple;
    }
}
