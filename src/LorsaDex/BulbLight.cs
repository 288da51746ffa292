/*
 * Maps how far a circle sits from this light to an influence from 0 to 1, and draws the full-light
 * radius and the outer falloff radius in the editor.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/BulbLight")]
	public class BulbLight : MonoBehaviour 
	{
		public float lightRadius = 10f;

		public float lightFalloff = 1f;

        public float ComputeLightInfluence(Vector2 position, float radius)
        {
            float distance = (position - (Vector2)transform.position).magnitude - radius;
            // The circle's radius is subtracted first, so its nearest edge counts. With
            // lightRadius 10 and falloff 1, an edge distance of 10 or less gives 1, 10.5 gives
            // 0.5, and 11 or more gives 0.
            return Mathf.InverseLerp(lightRadius + lightFalloff, lightRadius, distance);
        }

        private void OnDrawGizmos()
        {
            if (!enabled)
                return;

            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, lightRadius);
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, lightRadius + lightFalloff);
        }
    }
}
