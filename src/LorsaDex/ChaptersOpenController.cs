/*
 * Opens a chapter list by driving a layout element's minimum height from openPercent, which ranges
 * from 0 to 1, and it does this in edit mode too. Each LateUpdate clamps openPercent. At 0 it
 * deactivates content and sets minHeight to 0. Otherwise it sets minHeight to openPercent times
 * the height of the visible chapters. It then activates only the children whose rect overlaps this
 * object's rect, so items outside the partly opened area stay off.
 */
using UnityEngine;
using UnityEngine.UI;
using selsavio;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ChaptersOpenController")]
    [ExecuteInEditMode]
    public class ChaptersOpenController : MonoBehaviour 
    {
        [Range(0f,1f)]
        public float openPercent;

        public RectTransform content;
        public LayoutElement layoutElement;
        
        GridLayoutGroup childGrid;
        RectTransform rectTransform;

        #region Private Area
        
        float ContentHeight
        {
            get {
                // The bounds start empty and are grown with gkRectUtility.ComputeBounds by each
                // visible child, all in this object's local space.
                Rect rect = new Rect();
                foreach (RectTransform child in content) {
                    var chapterItem = child.GetComponent<ChapterItem>();
                    if (chapterItem != null && chapterItem.IsHidden) {
                        continue;
                    }
                    var childRect = GetLocalRect(child);
                    rect = gkRectUtility.ComputeBounds(rect, childRect);
                }
                // For example, children spanning 300 units with top and bottom padding of 10 each
                // give 320, so an openPercent of 0.5 yields a minHeight of 160.
                return rect.height + childGrid.padding.vertical;
            }
        }

        void Awake()
        {
            GetComponents();
        }

        void LateUpdate() 
        {
            UpdateOpenPercent();
        }
        
        void GetComponents()
        {
            if (rectTransform == null) {
                rectTransform = GetComponent<RectTransform>();
            }
            if (childGrid == null) {
                // The search includes inactive children because content is deactivated while the
                // list is closed.
                childGrid = GetComponentInChildren<GridLayoutGroup>(true);
            }
        }

        void UpdateOpenPercent()
        {
            // Repeats the lookup so the cached references get filled whenever they are still null.
            GetComponents();
            if (layoutElement == null) {
                return;
            }
            if (content == null) {
                return;
            }

            openPercent = Mathf.Clamp01(openPercent);
            bool contentActive = 0f < openPercent;
            content.gameObject.SetActive(contentActive);
            if (contentActive) {
                layoutElement.minHeight = openPercent * ContentHeight;
                UpdateActivationElementActivation();
            }
            else {
                layoutElement.minHeight = 0f;
            }
        }

        void UpdateActivationElementActivation()
        {
            var thisRect = rectTransform.rect;
            foreach (RectTransform childRectTransform in content) {
                var childRect = GetLocalRect(childRectTransform);
                // Both rects are in this object's local space, so the overlap test compares like
                // with like.
                var childActive = childRect.Overlaps(thisRect);

                childRectTransform.gameObject.SetActive(childActive);
            }
        }

        Rect GetLocalRect(RectTransform otherRectTransform)
        {
            var rect = otherRectTransform.rect;
            // Moves only the rect's centre from the child's space, through world space, into this
            // transform's space. The size is kept as it is.
            rect.center = transform.InverseTransformPoint(otherRectTransform.transform.TransformPoint(rect.center));
            return rect;
        }

        #endregion Private Area
    } // ChaptersOpenController
}
