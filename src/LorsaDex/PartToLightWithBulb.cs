/*
 * Sets a sprite's alpha from how much a BulbLight reaches it. Full influence makes it opaque, and
 * no influence drops it to 1 minus influencePercent. Disabling the component restores full
 * opacity.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/PartToLightWithBulb")]
    public class PartToLightWithBulb : MonoBehaviour
    {
        public BulbLight bulbLight;
        public float influencePercent = 1f;
        public float radius;


        SpriteRenderer spriteRenderer;

        void OnDisable()
        {
            Color color = spriteRenderer.color;
            color.a = 1;
            spriteRenderer.color = color;
        }

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void LateUpdate()
        {
            // The part's radius lets lighting begin as soon as its edge, not its centre, enters
            // the falloff.
            float influence = bulbLight.ComputeLightInfluence(transform.position, radius);
            Color color = spriteRenderer.color;
            // Example: influencePercent 0.8 gives alpha 0.2 when unlit and 0.6 at influence 0.5.
            // Percentages above 1 clamp to a starting alpha of 0.
            float startAlpha = Mathf.Clamp01(1 - influencePercent);
            color.a = Mathf.Lerp(startAlpha, 1, influence);
            spriteRenderer.color = color;
        }

        private void OnDrawGizmos()
        {
            if (!enabled)
                return;
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, radius);
        }
    }
}
