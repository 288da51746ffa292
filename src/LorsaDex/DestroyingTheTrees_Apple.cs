/*
 * Gives an apple's Rigidbody2D a start velocity and spin each time it is enabled, and draws that
 * velocity as a red gizmo line.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/DestroyingTheTrees_Apple")]
    [ExecuteInEditMode]
    public class DestroyingTheTrees_Apple : MonoBehaviour
    {
        public float startVelocity;
        public float startVelocityAngle;
        public float startAngularVelocity;

        private Rigidbody2D body;

        private Vector3 StartVelocity
        {
            get
            {
                // The direction is straight down, rotated by startVelocityAngle degrees about z.
                // An angle of 0 gives (0,-1,0) and an angle of 90 gives (1,0,0).
                Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, startVelocityAngle), Vector3.one);
                Vector3 velocityDirection = matrix.MultiplyVector(-Vector3.up);
                return velocityDirection * startVelocity;
            }
        }

        void Awake()
        {
            // Fetched in Awake, which runs before OnEnable.
            body = GetComponent<Rigidbody2D>();
        }

        void OnEnable()
        {
            body.velocity = StartVelocity;
            body.angularVelocity = startAngularVelocity;
        }

        void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position + StartVelocity);
        }
    }
}
