/*
 * Sizes a spacer at each end of the row to half the panel width minus half an item width, so the
 * first and last items can reach the centre. For example, a panel of 800 and an item of 200 give
 * 300.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SkinManager
{
    [AddComponentMenu("SkinManager/SkinSelectorExtremitySpace")]
    public class SkinSelectorExtremitySpace : MonoBehaviour
    {
        public LayoutElement layoutElement;

        public RectTransform parentPanel;
        public RectTransform skinItemModel;

        private float skinItemHalfSize;

        #region Unity Methods
        void Awake()
        {
            // The item width is read only once here, while the panel width is read again every
            // Update so the spacer follows resizes.
            skinItemHalfSize = skinItemModel.rect.width / 2;

            UpdateMinWidth();
        }

        void Update()
        {
            UpdateMinWidth();
        }
        #endregion

        private void UpdateMinWidth()
        {
            layoutElement.minWidth = (parentPanel.rect.width / 2) - skinItemHalfSize;
        }
    }
}
