/*
 * Singleton list of wheelchair parts that finds the part under a point. Tools use it to pick the
 * part they act on, and the puzzle reads the list to check every part. A duplicate logs a warning
 * and destroys its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/WheelchairPartManager")]
    public class WheelchairPartManager : MonoBehaviour
    {
        public List<WheelchairPart> parts = new List<WheelchairPart>();

        private static WheelchairPartManager instance;

        /// <summary>
        /// Access singleton instance through this propriety.
        /// </summary>
        public static WheelchairPartManager Instance
        {
            get { return instance; }
        }

		public bool TryPickWheelChairPart(Transform pickPosition, out WheelchairPart part)
		{
			// The out value stays null whenever the method returns false.
			part = null;
            foreach (WheelchairPart candidatePart in parts)
            {
				// Only the point's x and y are tested. The first part in list order whose collider
				// contains the point wins, so the list order settles overlaps.
				if (candidatePart.pickingCollider.OverlapPoint(pickPosition.position))
				{
					part = candidatePart;
					return true;
				}
			}
			return false;
		}

        /// <summary>
		/// Initializes the singleton.
		/// </summary>
		void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                Destroy(gameObject);
                return;
            }
        }

		void OnDestroy()
        {
            // Only the registered instance clears the static field.
            if (instance == this)
                instance = null;
        }
    }
}
