/*
 * A circular zone that sets the scale of parts from their distance to its centre, and shows a
 * fade-out sprite whose opacity is 1 minus alpha while alpha is below 1. It draws its three radii
 * as gizmos, either always or only when selected, depending on the gizmo options.
 */
using UnityEngine;
using System;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ToTheVoid_VoidZone")]
    public class ToTheVoid_VoidZone : MonoBehaviour
    {
        [Serializable]
        public class GizmoOptions
        {
            public bool alsoDisplayWhenUnselected = true;
            public Color radiusColor = new Color(0, 0, 1);
            public Color transparenceRadiusColor = new Color(0, 0, 0.75f);
            public Color scaleRadiusColor = new Color(0, 0, 0.5f);
        }

        public SpriteRenderer fadeOut;
        public float radius = 10;
        public float transparenceRadius = 6.66f;
        public float scaleRadius = 6.66f;
        public float alpha = 1f;
        public float scale = 1f;

        public GizmoOptions gizmo = new GizmoOptions();

        public Vector3 Center
        {
            get { return transform.position; }
        }

        public void ComputeVoidPercent(ToTheVoidPart part, out float transparence, out float scale)
        {
            // The distance is measured in 3D from the zone's position.
            float distance = (part.transform.position - Center).magnitude;
            // The transparence is fixed at 1, so parts stay opaque; transparenceRadius only
            // appears in the gizmos.
            transparence = 1;
            // Example: with scaleRadius 6.66 and radius 10, a distance of 8.33 gives about 0.5.
            // Inside 6.66 it gives 0, and beyond 10 it gives 1, so parts shrink toward the centre.
            scale = Mathf.InverseLerp(scaleRadius, radius, distance);
            // this.scale reads the field, because the out parameter has the same name.
            scale *= this.scale;
        }

        void LateUpdate()
        {
            if (alpha >= 1)
            {
                // At alpha 1 or more the fade sprite is hidden. Below that, its alpha is 1 minus
                // alpha; for example, 0.25 gives 0.75.
                fadeOut.gameObject.SetActive(false);
            }
            else
            {
                Color color = fadeOut.color;
                color.a = 1 - alpha;
                fadeOut.color = color;

                fadeOut.gameObject.SetActive(true);
            }
        }

        void OnDrawGizmos()
        {
            if (gizmo.alsoDisplayWhenUnselected)
                DisplayGizmos();
        }

        void OnDrawGizmosSelected()
        {
            // When selected, the gizmos are drawn whatever the option says.
            DisplayGizmos();
        }

        void DisplayGizmos()
        {
            if (!enabled)
                return;

            Gizmos.color = gizmo.radiusColor;
            Gizmos.DrawWireSphere(Center, radius);

            Gizmos.color = gizmo.transparenceRadiusColor;
            Gizmos.DrawWireSphere(Center, transparenceRadius);

            Gizmos.color = gizmo.scaleRadiusColor;
            Gizmos.DrawWireSphere(Center, scaleRadius);
        }
    }
}
