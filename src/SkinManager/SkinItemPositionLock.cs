/*
 * Moves the object's local x a fraction percent of the way from its starting local position toward
 * target, measured in the parent's space. This runs at each lifecycle step and every LateUpdate; y
 * and z keep their current values.
 */
using UnityEngine;

namespace SkinManager
{
    [AddComponentMenu("SkinManager/SkinItemPositionLock")]
    public class SkinItemPositionLock : MonoBehaviour {
        public float percent;
        public Transform target;
        private Vector3 initialPosition;

        void Awake() {
            initialPosition = transform.localPosition;
            UpdatePosition();
        }

        void Start() {
            UpdatePosition();
        }

        void OnEnable() {
            UpdatePosition();
        }

        void LateUpdate() {
            UpdatePosition();
        }

        private void UpdatePosition() {
            
            // Example: with initial x 0 and target at local x 100, percent 0.25 gives x 25.
            // Percent 0 keeps the start and 1 matches the target.
            Vector3 v = Vector3.Lerp(initialPosition, transform.parent.InverseTransformPoint(target.position), percent);
            Vector3 vNew = transform.localPosition;
            vNew.x = v.x;
            transform.localPosition = vNew;
        }
    }
}
