/*
 * Pins a Rigidbody2D object to its starting local position. Awake records the position and every
 * FixedUpdate writes it back, so motion from one physics step is undone at the next.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CrossOver_FixRigidbody2DStartPositionOnZeroScale")]
    public class CrossOver_FixRigidbody2DStartPositionOnZeroScale : MonoBehaviour
    {
        private Rigidbody2D body;
        private Vector3 initialLocalPosition;

        private int updateCount;

        public void Awake()
        {
            // Needs a Rigidbody2D on the same object.
            body = GetComponent<Rigidbody2D>();
            initialLocalPosition = body.transform.localPosition;
        }

        void FixedUpdate()
        {
            updateCount++;
            body.transform.localPosition = initialLocalPosition;
        }
    }
}
