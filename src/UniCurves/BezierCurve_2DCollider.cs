/*
 * Copies the sampled vertices of a BezierCurve on the same GameObject into an EdgeCollider2D
 * there. It does this once on Awake and, outside play mode, every frame so that curve edits show
 * at once. Vertices are converted from world space to the collider's local space.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLocalisation;

namespace UniCurves
{
    [ExecuteInEditMode]
    [AddComponentMenu("UniCurves/BezierCurve_2DCollider")]
    public class BezierCurve_2DCollider : MonoBehaviour
    {
        BezierCurve bezierCurve;
        EdgeCollider2D edgeCollider;

        void Awake()
        {
            GetComponents();

            if (bezierCurve == null || edgeCollider == null)
                return;

            UpdateCollider();
        }

        void Update()
        {
            // In play mode the collider keeps the shape set on Awake.
            if (Application.isPlaying)
                return;

            GetComponents();

            // Bail if the components aren't here
            if (bezierCurve == null || edgeCollider == null)
                return;

            UpdateCollider();
        }

        void UpdateCollider()
        {
            List<Vector3> vertices = bezierCurve.ComputeVertices();
            Vector2[] edgePoints = new Vector2[vertices.Count];

            for (int i = 0; i < vertices.Count; i++)
            {
                // InverseTransformPoint returns a Vector3, and assigning it to a Vector2 drops z.
                edgePoints[i] = edgeCollider.transform.InverseTransformPoint(vertices[i]);
            }

            edgeCollider.points = edgePoints;
        }

        void GetComponents()
        {
            bezierCurve = GetComponent<BezierCurve>();
            edgeCollider = GetComponent<EdgeCollider2D>();
        }
    }
}
