/*
 * Singleton that turns a physical thickness in centimetres into world units for ColliderSkin,
 * using the screen DPI and the main camera. The first instance to wake becomes Instance, and any
 * later instance destroys its own GameObject.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This singleton manage skin size
     */
    [AddComponentMenu("LorsaDex/ColliderSkinManager")]
	public class ColliderSkinManager : MonoBehaviour
    {
        private static ColliderSkinManager instance;

        private static float defaultDPI = 326;

        /**
         * the singleton instance.
         */
        public static ColliderSkinManager Instance
        {
            get
            {
                return instance;
            }
        }

        /**
         * colliders will be lengthen or thinned out of skinSizeInCentimeter
         */
        public float skinSizeInCentimeter = 0.5f;
        /**
         * skinSizeInCentimeter in unity unit, print inly indicate value, have no impact
         */
        public float debug_SkinSizeInUnityUnit = 0;

        /**
         * Get the skin size base on the screen dpi
         */
        public float SkinSize
        {
            get
            {
                float screenDPI = Screen.dpi * SetMaxScreenResolution_Mobile.EffectiveScreenScaleDown;

                // Screen.dpi is 0 when the platform cannot report it. That case, or any other
                // non-positive product, falls back to 326.
                if(screenDPI <= 0)
                {
                    screenDPI = defaultDPI;
                }

                // 0.393701 converts centimetres to inches, and multiplying by DPI gives pixels:
                // 0.5 cm is about 0.197 in, or about 64 px at 326 DPI.
                float skinSize = (skinSizeInCentimeter * 0.393701f) * screenDPI;

                // Both screen points are unprojected at the screen depth of the world origin, so
                // the pixel span is measured in the plane through the origin.
                float z = Camera.main.WorldToScreenPoint(Vector3.zero).z;

                float skinSizeInUnityUnit = (Camera.main.ScreenToWorldPoint(new Vector3(skinSize, 0, z)) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, z))).magnitude;

                debug_SkinSizeInUnityUnit = skinSizeInUnityUnit;

                return skinSizeInUnityUnit;
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                GameObject.Destroy(this.gameObject);
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
