/*
 * Gives receivers a seed's Rigidbody2D so they can check whether it is kinematic.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SeedCollider")]
    public class SeedCollider : MonoBehaviour
    {
        public Rigidbody2D body;
    }
}
