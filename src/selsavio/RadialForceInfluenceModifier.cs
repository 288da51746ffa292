/*
 * Defines a sphere centred on the object's position, with a radius equal to the radius field times
 * scale. It reports whether a rigidbody lies inside that sphere and draws the sphere as a wire
 * outline in the editor.
 */
namespace selsavio
{
    using System;
    using UnityEngine;

    [AddComponentMenu("GK/Animator/RadialForceInfluenceModifier")]
    public class RadialForceInfluenceModifier : MonoBehaviour
    {
        public float radius = 10;
        public float scale = 1.0f;

        public GizmoOptions gizmo = new GizmoOptions();
    
        public Vector3 Center
        {
            get
            {
                return transform.position;
            }
        }

        public float Radius
        {
            get
            {
                return radius * scale;
            }
        }

        /// <summary>
        /// Compares the straight-line distance from the rigidbody's transform to the centre against
        /// the scaled radius, and a body exactly on the boundary counts as inside. For example,
        /// radius 10 and scale 0.5 give 5, so a body 5 units away is inside.
        /// </summary>
        public bool InInfluence(float force, Rigidbody rigidbody)
        {
            var distance = (rigidbody.transform.position - transform.position).magnitude;
            if (distance <= Radius)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unselected objects are drawn only when the option is on, while selected objects always
        /// draw through OnDrawGizmosSelected.
        /// </summary>
        void OnDrawGizmos()
        {
            if (gizmo.alsoDisplayWhenUnselected)
            {
                DisplayGizmos();
            }
        }

        void OnDrawGizmosSelected()
        {
            DisplayGizmos();
        }

        void DisplayGizmos()
        {
            // Nothing is drawn while the component is disabled.
            if (!enabled)
            {
                return;
            }

            Gizmos.color = gizmo.radiusColor;
            Gizmos.DrawWireSphere(Center, Radius);
        }

        [Serializable]
        public class GizmoOptions
        {
            public bool alsoDisplayWhenUnselected = true;
            public Color radiusColor = new Color(0f, 1f, 0f);
        }
    }
}
