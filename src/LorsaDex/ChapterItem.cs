/*
 * Shows a chapter entry only once the player has reached it, and marks whether that chapter is
 * completed. The chapter index is the item's sibling position, and the story index comes from the
 * nearest StoryIndexComponent above it. Both are computed once and cached. On every enable the
 * state is rebuilt from GameSave. A hidden item deactivates itself; otherwise completionSelector
 * shows entry 0 for completed or entry 1 for not completed. ChaptersOpenController reads IsHidden
 * to leave hidden items out of its height.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ChapterItem")]
    public class ChapterItem : MonoBehaviour 
    {
        public selsavio.ActivationSelector completionSelector;

        public bool IsHidden
        {
            get {
                // Outside play mode every item counts as visible, so the layout can be edited.
                if (!Application.isPlaying) {
                    return false;
                }
                EnsureComputeStoryAndChapterIndex();
                var maxStoryIndex = GameSave.MaxStoryIndex;
                // For example, with MaxStoryIndex 2 and MaxChapterIndex 3: any chapter of story 1
                // is shown, story 2 chapter 4 is hidden, and all of story 3 is hidden.
                if (storyIndex > maxStoryIndex) {
                    return true;
                }
                else if (storyIndex == maxStoryIndex) {
                    return chapterIndex > GameSave.MaxChapterIndex;
                }
                else {
                    return false;
                }
            }
        }

        public void EnsureComputeStoryAndChapterIndex()
        {
            // Runs only once, so moving the item in the hierarchy afterwards does not update its
            // indices.
            if (haveToComputeStoryAndChapterIndex) {
                ComputeStoryAndChapterIndex();
                haveToComputeStoryAndChapterIndex = false;
            }
        }
        
        #region Private Area

        int storyIndex;
        int chapterIndex;
        bool haveToComputeStoryAndChapterIndex = true;
        
        public enum EState
        {
            Hidden,
            NotCompleted,
            Completed,
        }

        EState State
        {
            get {
                if (IsHidden) {
                    return EState.Hidden;
                }
                else if (GameSave.IsCompleted(storyIndex, chapterIndex)) {
                    return EState.Completed;
                }
                else {
                    return EState.NotCompleted;
                }
            }
        }

        void OnEnable()
        {
            EnsureComputeStoryAndChapterIndex();
            UpdateState();
        }

        void UpdateState()
        {
            switch (State) {
            case EState.Hidden:
                // ChaptersOpenController can reactivate this object. OnEnable then runs again and
                // deactivates it while it is still hidden.
                gameObject.SetActive(false);
                break;
            case EState.NotCompleted:
                completionSelector.SelectedIndex = 1;
                gameObject.SetActive(true);
                break;
            case EState.Completed:
                completionSelector.SelectedIndex = 0;
                gameObject.SetActive(true);
                break;
            }
        }

        void ComputeStoryAndChapterIndex()
        {
            chapterIndex = transform.GetSiblingIndex();
            var storyIndexComponent = GetComponentInParent<StoryIndexComponent>();
            if (storyIndexComponent == null) {
                // Without a StoryIndexComponent, storyIndex stays 0.
                return;
            }
            storyIndex = storyIndexComponent.storyIndex;
        }
        #endregion Private Area
    } // ChapterItem
} // namespace LorsaDex
