/*
 * Builds one SkinItem per skin by cloning a template and shows either all of them or only the
 * unlocked ones. It maps the ScrollRect's horizontal position to the selected item: scrolling
 * calls OnValueChange, which picks the nearest displayed item and swaps the selection animation
 * and title texts. Each enable rebuilds the displayed list and sets justEnabled; the next Start or
 * LateUpdate then scrolls to the manager's current skin. SelectCurrentSkin applies the highlighted
 * skin back to the manager unless that skin is locked.
 */
using selsavio;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SkinManager
{
    [AddComponentMenu("SkinManager/SkinSelector")]
    public class SkinSelector : MonoBehaviour
    {
        public SkinItem skinItemModel;
        public RectTransform endSpace;
        public ScrollRect scrollRect;
        public Text overTitle;
        public Text title;

        //ControlNavigator
        //When an item is selected we select the child control
        public gkControlNavigator_Control controlNavigator;

        /// <summary>
        /// Holds every created item in skin order. displayedSkinItems is the subset visible since
        /// the last enable, and an item's display index is its position there.
        /// </summary>
        private List<SkinItem> skinItems = new List<SkinItem>();
        private List<SkinItem> displayedSkinItems = new List<SkinItem>();
        private SkinItem selectedSkinItem;
        private bool justEnabled;

        public SkinManager skinManager;
        //Display locked skin
        public bool displayLockedSkin = true;

        /// <summary>
        /// Returns false and changes nothing when no item is selected or the selected skin is
        /// locked.
        /// </summary>
        public bool SelectCurrentSkin()
        {
            if (selectedSkinItem == null)
                return false;

            if (selectedSkinItem.Skin.Locked)
                return false;

            skinManager.SetSkin(selectedSkinItem.Skin);

            return true;
        }

        /// <summary>
        /// Displayed items sit at even steps across 0..1. With 5 items the step is 0.25, so index 3
        /// maps to 0.75; with 0 or 1 item the result is 0.
        /// </summary>
        public float SkinItemDisplayIndexToScrollPosition(int index)
        {
            if (displayedSkinItems.Count <= 1)
                return 0f;

            float skinItemDragProgress = 1f / (displayedSkinItems.Count - 1);
            float newScrollPosition = index * skinItemDragProgress;
            return newScrollPosition;
        }

        #region UnityMethods
        private void Awake()
        {
            CreateSkinItems();

            // Watch scroll
            scrollRect.onValueChanged.AddListener(OnValueChange);
            // This call runs before OnEnable has filled displayedSkinItems, so it returns at its
            // count check.
            OnValueChange(scrollRect.normalizedPosition);
        }

        private void OnDestroy()
        {
            scrollRect.onValueChanged.RemoveListener(OnValueChange);
        }

        void Start()
        {
            UpdateJustEnabled();
        }

        private void OnEnable()
        {
            // Display indices are reassigned in order among the visible items, so hiding locked
            // skins shifts the later items down.
            displayedSkinItems.Clear();
            foreach (SkinItem skinItem in skinItems)
            {
                bool activate = displayLockedSkin ? true : !skinItem.Skin.Locked;

                if (activate)
                {
                    displayedSkinItems.Add(skinItem);
                    skinItem.SetSkinSelectorDisplayIndex(displayedSkinItems.Count - 1);
                }

                skinItem.gameObject.SetActive(activate);
            }

            // UpdateJustEnabled is called from Start and every LateUpdate and consumes this flag
            // once, so scrolling to the current skin happens once per enable.
            justEnabled = true;
        }

        void LateUpdate()
        {
            UpdateJustEnabled();
        }
        #endregion

        private void UpdateJustEnabled()
        {
            if (justEnabled)
            {
                justEnabled = false;
                SelectCurrentSkinItem();
            }
        }

        private void CreateSkinItems()
        {
            // Reads skinManager.Skins, which SkinManager fills in its Awake. If that has not run
            // yet, the list is empty and no items are made.
            List<Skin> skins = skinManager.Skins;

            gkControlNavigator_Control lastControlNaviagtorCreated = null;

            foreach (Skin skin in skins)
            {
                SkinItem skinItem = CreateSkinItem(skin);
                if (controlNavigator != null && skinItem.controlNavigator != null)
                {
                    gkControlNavigator_Control newControlNaviagtorCreated = skinItem.controlNavigator;
                    // Each new navigation control is linked to the previous one, so left and right
                    // move between neighbouring items in skin order, including locked items that
                    // are hidden later.
                    controlNavigator.children.Add(newControlNaviagtorCreated);

                    // the two previous control navigation items are linked
                    if (lastControlNaviagtorCreated != null)
                    {
                        newControlNaviagtorCreated.left = lastControlNaviagtorCreated;
                        lastControlNaviagtorCreated.right = newControlNaviagtorCreated;
                    }

                    lastControlNaviagtorCreated = newControlNaviagtorCreated;
                }
            }

            // Final spaces
            endSpace.SetAsLastSibling();
            // The template is destroyed once all clones exist, so it never shows as an entry; the
            // end spacer was moved after the clones first so that it closes the row.
            Destroy(skinItemModel.gameObject);
        }

        private SkinItem CreateSkinItem(Skin skin)
        {
            SkinItem skinItem = Instantiate(skinItemModel);
            skinItem.SetSkin(skin);
            // Parenting with worldPositionStays false keeps the template's local layout values
            // under the same parent.
            skinItem.transform.SetParent(skinItemModel.transform.parent, false);

            // We fill the array
            skinItems.Add(skinItem);

            return skinItem;
        }

        private void OnValueChange(Vector2 scrollPosition)
        {
            // We don't find displayed skin
            if (displayedSkinItems.Count <= 1)
                return;

            // We find the index of the skin
            float skinItemDragProgress = 1f / (displayedSkinItems.Count - 1);
            // Half a step is added before flooring so the selection switches midway between two
            // items. Example with 5 items (step 0.25): x 0.6 becomes 0.725, times 4 is 2.9, and
            // floors to item 2.
            float index = Mathf.Clamp01(scrollPosition.x + skinItemDragProgress * 0.5f);
            float indexMultipled = index * (displayedSkinItems.Count - 1);
            int indexInt = Mathf.FloorToInt(indexMultipled);
            indexInt = Mathf.Clamp(indexInt, 0, displayedSkinItems.Count - 1);
            SkinItem newSlectedSkinItem = displayedSkinItems[indexInt];

            if (selectedSkinItem != newSlectedSkinItem)
                Select(newSlectedSkinItem, true);
        }

        /// <summary>
        /// Deselects the previous item first, so its animation runs back while the new one runs
        /// forward. A null item just clears the selection and leaves the texts untouched.
        /// </summary>
        private void Select(SkinItem skinItem, bool anim)
        {
            if (selectedSkinItem != null)
                selectedSkinItem.Unselect();

            selectedSkinItem = skinItem;

            if (selectedSkinItem != null)
            {
                selectedSkinItem.Select(anim);
                title.text = selectedSkinItem.Skin.DisplayName;
                overTitle.text = selectedSkinItem.Skin.OverDisplayName;
            }
        }

        private void SelectCurrentSkinItem()
        {
            if (displayedSkinItems.Count == 0)
                return;

            Skin currentSkin = skinManager.CurrentSkin;
            // The index stays 0 when the current skin is hidden or absent, so the first displayed
            // item is chosen.
            int currentSkinItemDisplayIndex = 0;

            foreach (SkinItem skinItem in displayedSkinItems)
            {
                if (skinItem.Skin == currentSkin)
                {
                    currentSkinItemDisplayIndex = skinItem.SkinSelectorDisplayIndex;
                    break;
                }
            }

            float newScrollPosition = SkinItemDisplayIndexToScrollPosition(currentSkinItemDisplayIndex);
            // Uses Vector2.right, which also sets the vertical normalized position to 0.
            scrollRect.normalizedPosition = Vector2.right * newScrollPosition;
            Select(displayedSkinItems[currentSkinItemDisplayIndex], false);

            // ControlNavigator
            if (controlNavigator != null && selectedSkinItem != null)
                controlNavigator.LastSelectedChildControl = selectedSkinItem.controlNavigator;
        }
    }
}
