/*
 * Switches the apple's look between apple and seed from drag events. Enabling resets it to Apple,
 * starting a drag tells the plant the apple was picked up, and releasing the drag turns it into a
 * Seed.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CrossOver_Apple_StateController")]
    public class CrossOver_Apple_StateController : MonoBehaviour
    {
        public CrossOver_Apple_State state;
        public CrossOver_Apple apple;

        void OnEnable()
        {
            state.State = CrossOver_Apple_State.EState.Apple;
        }

        void Awake()
        {
            apple.draggingPull.draggingHandle.onStartDragging += OnStartDragging;
            apple.draggingPull.draggingHandle.onStopDragging += OnStopDragging;
        }

        void OnDestroy()
        {
            // Unity reports destroyed objects as null, so the whole chain is checked before
            // unsubscribing during teardown.
            if (apple != null && apple.draggingPull != null && apple.draggingPull.draggingHandle != null)
            {
                apple.draggingPull.draggingHandle.onStartDragging -= OnStartDragging;
                apple.draggingPull.draggingHandle.onStopDragging -= OnStopDragging;
            }
        }

        void OnStopDragging(gkDraggingHandle draggingHandle)
        {
            state.State = CrossOver_Apple_State.EState.Seed;
        }

        void OnStartDragging(gkDraggingHandle draggingHandle)
        {
            apple.plantGrowth.NotifyApplePickUp();
            // Setting parent to null moves the dragged object to the scene root while keeping its
            // world position, so it no longer follows its former parent.
            apple.draggingPull.transform.parent = null;
        }
    }
}
