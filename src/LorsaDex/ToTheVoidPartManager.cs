/*
 * Singleton that holds the scene's ToTheVoid_VoidZone for ToTheVoidPart components to read. The
 * first instance to wake registers itself; a later one logs a warning and destroys its whole
 * GameObject, along with the other components on it.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ToTheVoidPartManager")]
    public class ToTheVoidPartManager : MonoBehaviour
    {
        public ToTheVoid_VoidZone voidZone;

        private static ToTheVoidPartManager instance;

        /// <summary>
        /// Access singleton instance through this propriety.
        /// </summary>
        public static ToTheVoidPartManager Instance
        {
            // Null before the first Awake and after the registered instance is destroyed.
            get { return instance; }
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
            // Only the registered instance clears the static field, so a destroyed duplicate
            // leaves the original in place.
            if (instance == this)
                instance = null;
        }
    }
}
