/*
 * Scrolls the book list toward a normalized target with damped motion and blocks input on the list
 * while it does. Setting TargetInProgress to true seeds the damping velocity from the ScrollRect
 * and turns off raycasts on the canvas group and on each sub-canvas raycaster. Setting it to false
 * turns them back on. While it is true, LateUpdate eases verticalNormalizedPosition toward target
 * every frame. FocusLastBook jumps there instantly instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/BookScrollViewController")]
    public class BookScrollViewController : MonoBehaviour 
    {
        public ScrollRect scrollRect;
        public CanvasGroup canvasGroup;
        public List<GraphicRaycaster> subCanvases = new List<GraphicRaycaster>();

        bool targetLastBook;
        public bool TargetLastBook
        {
            set {
                // True aims at normalized position 0, the bottom of a vertical ScrollRect.
                if (value) {
                    TargetInProgress = true;
                    target = 0;
                }
                else {
                    TargetInProgress = false;
                }
            }
        }

        public bool targetInProgress;
        public bool TargetInProgress
        {
            set {
                // The guard stops repeated sets from reseeding the velocity or toggling the
                // raycasters again.
                if (targetInProgress != value) {
                    targetInProgress = value;

                    if (targetInProgress) {
                        currentVelocity = scrollRect.velocity.y;
                        canvasGroup.blocksRaycasts = false;
                        foreach (var subCanvas in subCanvases) {
                            subCanvas.enabled = false;
                        }
                    }
                    else {
                        canvasGroup.blocksRaycasts = true;
                        foreach (var subCanvas in subCanvases) {
                            subCanvas.enabled = true;
                        }
                    }
                }
            }
        }

        public float target;
        float currentVelocity;
        public float smoothTime = 1f;
        
        public void FocusLastBook()
        {
            scrollRect.verticalNormalizedPosition = 0f;
        }

        void LateUpdate()
        {
            if (targetInProgress) {
                // Nothing here clears targetInProgress. The position keeps being written,
                // overriding any drag, until TargetInProgress is set to false from outside.
                scrollRect.verticalNormalizedPosition = Mathf.SmoothDamp(scrollRect.verticalNormalizedPosition, target, ref currentVelocity, smoothTime);
            }
        }
    } // BookScrollViewController
} // namespace LorsaDex
