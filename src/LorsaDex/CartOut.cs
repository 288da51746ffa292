/*
 * Runs the cart's exit once. It disables the drag handle's button and steers the rigidbody's
 * velocity toward outVelocity along the cart's right direction. After outDuration seconds it stops
 * the steering and advances StepController to the next step.
 */
using System.Collections;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CartOut")]
    public class CartOut : MonoBehaviour
    {
        bool outInProgress;
        Coroutine reachVelocityCoroutine;

        public Rigidbody2D rigidbodyComponent;
        public selsavio.gkDragging_Pull_Joint2D puller;

        public float outVelocity = 5;
        public float smoothTime = 1f;
        public float outDuration = 3f;

        public void NotifyOutBegin()
        {
            // Later notifications are ignored. Nothing resets the flag, so the exit runs at most
            // once per component.
            if (outInProgress)
                return;
            outInProgress = true;
            OnStartOut();
        }

        void OnStartOut()
        {
            puller.draggingHandle.button.enabled = false;
            reachVelocityCoroutine = StartCoroutine(ReachVelocity());
            StartCoroutine(WaitForEnd());
        }

        IEnumerator WaitForEnd()
        {
            yield return new WaitForSeconds(outDuration);
            if (reachVelocityCoroutine != null)
                StopCoroutine(reachVelocityCoroutine);
            StepController.Instance.NextStep();
        }

        IEnumerator ReachVelocity()
        {
            Vector3 currentSmoothVelocity = Vector3.zero;
            while (true)
            {
                // Each frame the current velocity moves a smoothed step toward outVelocity along
                // the cart's current right axis, so the target turns with the cart. The smoothing
                // state lives in this coroutine only.
                rigidbodyComponent.velocity = Vector3.SmoothDamp(rigidbodyComponent.velocity, rigidbodyComponent.transform.right * outVelocity, ref currentSmoothVelocity, smoothTime);
                yield return null;
            }
        }
    }
}
