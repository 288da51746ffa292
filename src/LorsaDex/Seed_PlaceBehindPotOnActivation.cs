/*
 * Snaps the object to the pot's position each time it is enabled.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Seed_PlaceBehinPotOnActivation")]
    public class Seed_PlaceBehindPotOnActivation : MonoBehaviour
    {
        public Transform potTransform;

        void OnEnable()
        {
            transform.position = potTransform.position;
        }


    }
}
