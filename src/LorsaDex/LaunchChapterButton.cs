/*
 * Launches the chapter for its item root. The chapter index is the item root's sibling position
 * and the story index comes from the nearest StoryIndexComponent above it, the same rule
 * ChapterItem uses, so a button inside an item launches the chapter that item shows. Both indices
 * are computed once in Start.
 */
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/LaunchChapterButton")]
    public class LaunchChapterButton : selsavio.gkUIButtonHandler_OnClick
    {
        public Transform itemRoot;
        
        protected override void OnButtonEvent()
        {
            SceneController.Instance.LaunchChapter(storyIndex, chapterIndex);
        }


        #region Private Area

        int storyIndex;
        int chapterIndex;

        void Start()
        {
            ComputeStoryAndChapterIndex();
            
        }

        void ComputeStoryAndChapterIndex()
        {
            // Without itemRoot both indices stay 0, and without a StoryIndexComponent the story
            // index stays 0.
            if (itemRoot == null) {
                return;
            }
            chapterIndex = itemRoot.transform.GetSiblingIndex();
            var storyIndexComponent = itemRoot.GetComponentInParent<StoryIndexComponent>();
            if (storyIndexComponent == null) {
                return;
            }
            storyIndex = storyIndexComponent.storyIndex;
        }
        #endregion Private Area
    } // LaunchChapterButton
} // namespace LorsaDex
