/*
 * Grows any PolygonCollider2D, BoxCollider2D, CircleCollider2D and gkRectangleShape on this
 * GameObject by a thickness taken from ColliderSkinManager. Start caches the original shapes once,
 * and UpdateSkin always rebuilds from those originals, so repeated updates never accumulate.
 * LateUpdate recomputes the thickness every frame and reapplies it only when the value changes,
 * for example after a scale or camera change.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
    /**
     * This class create an interaction skin from a collider
     */
	public class ColliderSkin : MonoBehaviour
    {
        /**
         * the custom scale
         */
        public float skinScale = 1;
        /**
         * is the normal flip use for support collider
         */
        public bool flipNormal = false;

        private PolygonCollider2D polygonCollider;
        private CircleCollider2D circleCollider;
        private BoxCollider2D boxCollider;
        private gkRectangleShape rectangleShape;

        /// <summary>
        /// The original polygon vertices, a reused output buffer of the same length, and one offset
        /// direction per vertex; all three are filled only when a PolygonCollider2D exists.
        /// </summary>
        private Vector2[] points;
        private Vector2[] newPoints;
        private Vector2[] relaxationDirections;
        private Vector2 barycenter;

        private Vector2 boxSize;
        private float circleRadius;
        private Vector2 rectangleShapeSize;

        private float lastSkinSize = 0;

        private float ScaleValue
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return Mathf.Max(scale.x, scale.y);
            }
        }

        /// <summary>
        /// The manager's world-unit thickness times skinScale, divided by the largest lossy scale
        /// axis to get local units. For example, 0.5 world units with skinScale 1 and lossyScale
        /// (2, 3) gives 0.5 / 3 ≈ 0.167 local units, which is 0.5 again along the larger axis. A
        /// scale of zero or below leaves the value undivided.
        /// </summary>
        private float SkinSize
        {
            get
            {
                float scale = ScaleValue;

                float skinSize = ColliderSkinManager.Instance.SkinSize * skinScale;

                if(scale > 0)
                {
                    skinSize /= scale; 
                }

                return skinSize;
            }
        }

        private void Start()
        {
            GetColliders();
            UpdateSkin(SkinSize);
        }

        private void LateUpdate()
        {
            float skinSize = SkinSize;

            if (skinSize != lastSkinSize)
            {
                UpdateSkin(skinSize);
            }
        }

        private void GetColliders()
        {
             circleCollider = GetComponent<CircleCollider2D>();
             polygonCollider = GetComponent<PolygonCollider2D>();
             boxCollider = GetComponent<BoxCollider2D>();
             rectangleShape = GetComponent<gkRectangleShape>();

            if(polygonCollider != null)
            {
                points = polygonCollider.points;
                relaxationDirections = new Vector2[points.Length];
                newPoints = new Vector2[points.Length];

                for(int i = 0; i < points.Length;i++)
                {
                    Vector2 previousPosition = points[(i + points.Length - 1) % points.Length];
                    Vector2 currentPosition = points[i];
                    Vector2 nextPosition =  points[(i + 1) % points.Length];

                    Vector2 previousVector = (currentPosition - previousPosition);
                    Vector2 nextVector = (nextPosition - currentPosition);

                    // (-y, x) turns each edge a quarter turn to its left, and flipNormal reverses
                    // the result, so whether the skin grows or shrinks the polygon depends on its
                    // winding.
                    Vector2 previousNormal = new Vector2(-previousVector.y, previousVector.x).normalized;
                    Vector2 nextNormal = new Vector2(-nextVector.y, nextVector.x).normalized;

                    // The average is not renormalized. At a right-angle corner with normals (0, 1)
                    // and (1, 0) it is (0.5, 0.5), about 0.71 long, so corners move less than
                    // skinSize.
                    Vector2 relaxationDirection = (previousNormal + nextNormal) * 0.5f;

                    if(flipNormal)
                    {
                        relaxationDirection *= -1;
                    }

                    //Check if normal is correct
                    if(relaxationDirection == Vector2.zero)
                    {
                        // Opposite normals cancel when an edge folds straight back, so the
                        // previous edge direction is used instead and the vertex still moves.
                        relaxationDirection = previousVector.normalized;
                    }

                    relaxationDirections[i] = relaxationDirection;
                }
            }

            if(boxCollider != null)
            {
                boxSize = boxCollider.size;
            }

            if(circleCollider != null)
            {
                circleRadius = circleCollider.radius;
            }

            if(rectangleShape != null)
            {
                rectangleShapeSize = rectangleShape.rectangle.Size;
            }
        }

        private void UpdateSkin(float skinSize)
        {
            lastSkinSize = skinSize;

            if(polygonCollider != null && points.Length > 0)
            {
                for(int i = 0; i < points.Length; i ++)
                {
                    newPoints[i] = points[i] + (relaxationDirections[i] * skinSize);
                }

                polygonCollider.points = newPoints;
            }

            if (boxCollider != null)
            {
                // Size is the full width and height, so adding twice the skin grows each side by
                // one skin: a 1 x 1 box with skin 0.1 becomes 1.2 x 1.2.
                boxCollider.size = boxSize + (new Vector2(skinSize * 2, skinSize * 2));
            }

            if(circleCollider != null)
            {
                circleCollider.radius = circleRadius + skinSize;
            }

            if(rectangleShape != null)
            {
                rectangleShape.rectangle.Size = rectangleShapeSize + (new Vector2(skinSize * 2, skinSize * 2));
            }
        }
    }
}
