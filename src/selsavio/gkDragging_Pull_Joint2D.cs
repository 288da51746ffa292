/*
 * Drags a 2D rigidbody by moving a kinematic body that carries a Joint2D toward the pointer
 * position reported by a drag handle. Start subscribes to the handle's start and stop events,
 * turns the joint off and records where the joint sits in the dragged body's local space. When a
 * drag starts, the joint is turned on and its connected anchor is set. Each LateUpdate during a
 * drag projects the screen position into the world, applies the local-pull offset, the axis
 * freezes and the distance limit, then moves the pull body to the result. On release, optional
 * impulses are added to the dragged body and the joint is turned off again.
 */
using UnityEngine;

namespace selsavio {

    [AddComponentMenu("GK/gkDragging_Pull_Joint2D")]
    public class gkDragging_Pull_Joint2D : MonoBehaviour {

        #region EXPOSED_VARIABLES

        public gkDraggingHandle draggingHandle;
        public Rigidbody2D rigidBodyToDrag;
        public Camera draggingMovementCamera;
        /// <summary>
        /// Only SpringJoint2D and RelativeJoint2D have their anchor read and written; any other
        /// Joint2D is still turned on and off, but its anchor reads as zero.
        /// </summary>
        public Joint2D pullJoint;

        /// <summary>
        /// When set, freezeX and freezeY lock axes of the connected body's local space instead of
        /// world axes.
        /// </summary>
        public bool freezeInLocalSpace = false;

        public bool freezeX = false;

        public bool freezeY = false;

        /// <summary>
        /// maxDistance is measured in world units from the connected anchor's world position.
        /// </summary>
        public bool limitDistance = false;
        public float maxDistance;

        /// <summary>
        /// Anchors the joint at its initial spot on the body instead of the grab point, and moves
        /// it by how far the pointer has travelled from where the drag began.
        /// </summary>
        public bool localPull = false;

        public ReleaseImpulse releaseImpulse;

        public SwipeImpulse swipeImpulse;

        [System.Serializable]
        public class ReleaseImpulse {
            public bool use = false;
            public float value = 0.5f;

            public bool clamp = false;
            public float max;
            public float min;

            /// <summary>
            /// The impulse is value times the current velocity, so value 0.5 with velocity (3,4)
            /// gives (1.5,2), whose magnitude is 2.5.
            /// </summary>
            public void Apply(Rigidbody2D rigidbody) {
                if (!use) {
                    return;
                }

                Vector3 l_f3Force = rigidbody.velocity * value;
                float l_fForceMagnitude = l_f3Force.magnitude;

                // Clamping changes only the length, not the direction: with max 2 the impulse
                // (1.5,2) becomes (1.2,1.6). A zero velocity stays zero, because its normalized
                // vector is zero, even when min is above zero.
                if (clamp) {
                    if (l_fForceMagnitude < min || l_fForceMagnitude > max) {
                        l_fForceMagnitude = Mathf.Clamp(l_fForceMagnitude, min, max);

                        l_f3Force = l_fForceMagnitude * l_f3Force.normalized;
                    }
                }

                rigidbody.AddForce(l_f3Force, ForceMode2D.Impulse);
            }
        }

        [System.Serializable]
        public class SwipeImpulse {
            public bool use = false;

            public float debug_immediateSwipeSpeed;
            public float debug_swipeSpeed;

            public float value = 5.0f;
            public float swipeSpeedMax = 25.0f;

            /// <summary>
            /// Scales by the immediate swipe speed over swipeSpeedMax, clamped to 0..1, so a speed
            /// of 12.5 with a max of 25 and value 5 gives 2.5. swipeSpeed is only stored for
            /// inspection.
            /// </summary>
            public void Apply(Rigidbody2D rigidbody, float swipeSpeed, float immediateSwipeSpeed) {
                if (!use) {
                    return;
                }

                debug_swipeSpeed = swipeSpeed;
                debug_immediateSwipeSpeed = immediateSwipeSpeed;

                float l_fNormalizedImmediateSwipeSpeed = Mathf.Clamp01(immediateSwipeSpeed / swipeSpeedMax);
                float l_fForceToApply = l_fNormalizedImmediateSwipeSpeed * value;

                // The impulse follows the body's current direction of motion, so a body at rest
                // gets none.
                Vector3 l_f3ForceToApply = rigidbody.velocity.normalized * l_fForceToApply;
                rigidbody.AddForce(l_f3ForceToApply, ForceMode2D.Impulse);
            }
        }

        #endregion EXPOSED_VARIABLES

        #region OTHER_VARIABLES

        /// <summary>
        /// Typed views of pullJoint set in Start; at most one is non-null, and ConnectedAnchor
        /// dispatches on them.
        /// </summary>
        SpringJoint2D pullJoint_Spring;
        RelativeJoint2D pullJoint_Relative;
        Rigidbody2D pullJointRigidbody2D;

        public Camera DraggingMovementCamera {
            get {
                return draggingMovementCamera;
            }
        }

        public bool IsDragging {
            get {
                return draggingHandle.IsDragging;
            }
        }

        Vector3 m_f3DraggingPosition;
        public Vector3 DraggingWorldPosition {
            get {
                return draggingWorldPosition;
            }
        }

        bool ActiveJoint {
            set {
                pullJoint.enabled = value;
            }
        }

        /// <summary>
        /// For a RelativeJoint2D the anchor is stored as the negated linearOffset, so reading back
        /// a written value returns it unchanged.
        /// </summary>
        Vector2 ConnectedAnchor {
            get {
                if (pullJoint_Spring != null) {
                    return pullJoint_Spring.connectedAnchor;
                } else if (pullJoint_Relative != null) {
                    return -pullJoint_Relative.linearOffset;
                } else {
                    return Vector2.zero;
                }
            }
            set {
                if (pullJoint_Spring != null) {
                    pullJoint_Spring.connectedAnchor = value;
                } else if (pullJoint_Relative != null) {
                    pullJoint_Relative.linearOffset = -value;
                }
            }
        }

        #endregion OTHER_VARIABLES

        void Start() {
            if (draggingMovementCamera == null) {
                draggingMovementCamera = Camera.main;
            }

            draggingHandle.onStartDragging += OnStartDragging;
            draggingHandle.onStopDragging += OnStopDragging;

            // The pull body is kinematic, so setting its transform in UpdateDragging places it
            // directly while the joint pulls the dragged body after it.
            pullJointRigidbody2D = pullJoint.GetComponent<Rigidbody2D>();
            pullJointRigidbody2D.isKinematic = true;

            ActiveJoint = false;

            pullJoint_Spring = pullJoint as SpringJoint2D;
            pullJoint_Relative = pullJoint as RelativeJoint2D;

            // The local-pull mode uses this as the fixed spot on the body where the anchor goes.
            initialJointPositionInDraggedBodyReferential = rigidBodyToDrag.transform.InverseTransformPoint(pullJoint.transform.position);

            // Starts the drag at once if it was already under way when this component started.
            if (draggingHandle.IsDragging) {
                OnStartDragging(draggingHandle);
            }
        }

        void OnDestroy() {
            draggingHandle.onStartDragging -= OnStartDragging;
            draggingHandle.onStopDragging -= OnStopDragging;
        }

        /// <summary>
        /// Runs after the frame's Update calls, and moves the pull body only while the handle
        /// reports a drag.
        /// </summary>
        void LateUpdate() {
            if (draggingHandle.IsDragging) {
                UpdateDragging();
            }
        }

        void OnStartDragging(gkDraggingHandle a_rDraggingHandle) {
            ActiveJoint = true;

            // The grab point: the screen start position projected into the world and stored in the
            // connected body's local space.
            startDraggingJointPositionInDraggedBodyReferential = pullJoint.connectedBody.transform.InverseTransformPoint(
                ComputeWorldDraggingPosition(a_rDraggingHandle.DraggingStartPosition));

            if (localPull) {
                ConnectedAnchor = initialJointPositionInDraggedBodyReferential;
            } else {
                ConnectedAnchor = startDraggingJointPositionInDraggedBodyReferential;
            }
        }

        void OnStopDragging(gkDraggingHandle a_rDraggingHandle) {
            releaseImpulse.Apply(rigidBodyToDrag);

            swipeImpulse.Apply(
                rigidBodyToDrag,
                a_rDraggingHandle.touchButtonController.swipe.SwipeSpeed,
                a_rDraggingHandle.touchButtonController.swipe.ImmediateSwipeSpeed
            );

            ActiveJoint = false;
        }

        Vector3 draggingWorldPosition;
        void UpdateDragging() {
            // The pointer projected into the world at the dragged body's camera depth;
            // DraggingWorldPosition exposes it before any constraint is applied.
            Vector3 l_f3DraggingPosition = ComputeWorldDraggingPosition(draggingHandle.DraggingPosition, Vector2.zero);

            draggingWorldPosition = l_f3DraggingPosition;

            if (localPull) {
                // The pointer's offset from the grab point, which moves with the body, is added to
                // the initial joint spot, so the pull keeps the same relative displacement.
                Vector3 l_f3PositionOffset = l_f3DraggingPosition - rigidBodyToDrag.transform.TransformPoint(startDraggingJointPositionInDraggedBodyReferential);
                l_f3DraggingPosition = rigidBodyToDrag.transform.TransformPoint(initialJointPositionInDraggedBodyReferential) + l_f3PositionOffset;
            }

            if (freezeInLocalSpace) {
                if (freezeX || freezeY) {
                    // Frozen local axes take the anchor's coordinates, so the pull point slides
                    // only along the free local axis of the connected body.
                    Vector3 l_f3FreezedPosition = ConnectedAnchor;

                    Vector3 l_f3TransformedDragPosition = pullJoint.connectedBody.transform.InverseTransformPoint(l_f3DraggingPosition);

                    if (freezeX) {
                        l_f3TransformedDragPosition.x = l_f3FreezedPosition.x;
                    }
                    if (freezeY) {
                        l_f3TransformedDragPosition.y = l_f3FreezedPosition.y;
                    }

                    l_f3DraggingPosition = pullJoint.connectedBody.transform.TransformPoint(l_f3TransformedDragPosition);
                }
            }

            // && binds tighter than ||, so this block runs for world-space freezing or for the
            // distance limit, both of which need the anchor in world space.
            if (!freezeInLocalSpace && (freezeX || freezeY) || limitDistance) {
                Vector2 l_f2ConnectedAnchor = ConnectedAnchor;
                Vector3 l_f3WorldAnchor = pullJoint.connectedBody.transform.TransformPoint(l_f2ConnectedAnchor);

                if (!freezeInLocalSpace && freezeX) {
                    l_f3DraggingPosition.x = l_f3WorldAnchor.x;
                }

                if (!freezeInLocalSpace && freezeY) {
                    l_f3DraggingPosition.y = l_f3WorldAnchor.y;
                }

                if (limitDistance) {
                    Vector3 l_f3RelativeDraggingPosition = l_f3DraggingPosition - l_f3WorldAnchor;
                    float l_fRelativeDraggingPositionMagnitude = l_f3RelativeDraggingPosition.magnitude;

                    // Clamps onto a circle around the anchor: anchor (0,0), pointer (6,8) and
                    // maxDistance 5 give (3,4). This runs after freezing.
                    if (l_fRelativeDraggingPositionMagnitude > maxDistance) {
                        l_f3RelativeDraggingPosition = l_f3RelativeDraggingPosition / l_fRelativeDraggingPositionMagnitude;
                        l_f3RelativeDraggingPosition *= maxDistance;

                        l_f3DraggingPosition = l_f3WorldAnchor + l_f3RelativeDraggingPosition;
                    }
                }
            }

            pullJointRigidbody2D.transform.position = l_f3DraggingPosition;
        }

        Vector3 ComputeWorldDraggingPosition(Vector2 position) {
            return ComputeWorldDraggingPosition(position, Vector2.zero);
        }

        Vector3 ComputeWorldDraggingPosition(Vector2 a_f2Position, Vector2 a_f2Offset) {
            // Screen depth of the dragged body, whose position here has z 0, so the pointer is
            // projected onto the plane the body lies in rather than the camera's near plane.
            float l_fDraggedObjectScreenZ = draggingMovementCamera.WorldToScreenPoint(rigidBodyToDrag.position).z;

            Vector3 l_f3PositionOnScreen = a_f2Position + a_f2Offset;
            l_f3PositionOnScreen.z = l_fDraggedObjectScreenZ;

            return draggingMovementCamera.ScreenToWorldPoint(l_f3PositionOnScreen);
        }

        Vector3 startDraggingJointPositionInDraggedBodyReferential;
        Vector3 initialJointPositionInDraggedBodyReferential;
    }

}
