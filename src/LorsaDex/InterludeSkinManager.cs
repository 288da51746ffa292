using System;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This singleton manage skin of interlude at runtime or edittime if needed
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeSkinManager")]
    public class InterludeSkinManager : MonoBehaviour
    {
        /**
         * Delegate called when the skin has changed.
         */
        public static Action onSkinChange;

        /**
         * The default skin to setup LaunchStory interlude
         */
        public InterludeSkinAsset defaultLaunchStory;

        /**
         * The default skin to setup Opening Interlude
         */
        public InterludeSkinAsset defaultOpening;

        /**
         * The default skin to setup normal interlude
         */
        public InterludeSkinAsset defaultInterlude;

        private static InterludeSkinManager instance;

        // Dirty skin if something has been changed in editor
        bool dirty;

        /**
         * The singleton instance.
         */
        public static InterludeSkinManager Instance
        {
            get
            {
                return instance;
            }
        }

        /**
         * This method must be called when skin setup has changed
         * event the skin color has been changed or at startup;
         */
        public void NotifyOnSkinChange()
        {
            dirty = true;
        }

        /**
         * Get current interlude skin
         */
        public InterludeSkin CurrentSkin
        {
            get
            {
                InterludeSkinAsset skinAsset = GetSkinAsset(InterludeStateManager.State);

                if(skinAsset == null)
                {
                    return null;
                }

                return skinAsset.Skin;
            }
        }

        // MonoBehaviour ======================

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if(Application.isPlaying)
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                GameObject.Destroy(this.gameObject);
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /**
         * Get skin asset associated with an interlude state
         */
        InterludeSkinAsset GetSkinAsset(EInterludeState interludeState)
        {
            InterludeSkinAsset skinAssetOverrided = GetOverridedSkinAsset(interludeState);

            if (skinAssetOverrided != null)
            {
                return skinAssetOverrided;
            }

            return GetDefaultSkinAsset(interludeState);
        }

        /**
         * Get default skin asset associated with an interlude state
         */
        private InterludeSkinAsset GetDefaultSkinAsset(EInterludeState interludeState)
        {
            switch (interludeState)
            {
                case EInterludeState.None:
                default:
                    return null;

                case EInterludeState.LaunchStory:
                    return defaultLaunchStory;

                case EInterludeState.Opening:
                    return defaultOpening;

                case EInterludeState.Interlude:
                    return defaultInterlude;
            }
        }

        /**
        * Get overrided skin asset associated with an interlude state (from step graphes)
        */
        private InterludeSkinAsset GetOverridedSkinAsset(EInterludeState interludeState)
        {
            if(SceneController.Instance == null || SceneController.Instance.CurrentChapter == null)
            {
                return null;
            }

            switch (interludeState)
            {
                case EInterludeState.None:
                default:
                    return null;

                case EInterludeState.Opening:

                    if(SceneController.Instance.CurrentChapter.openingSkinAsset != null)
                    {
                        return SceneController.Instance.CurrentChapter.openingSkinAsset;
                    }
                    else
                    {
                        return SceneController.Instance.CurrentChapter.interludeSkinAsset;
                    }

                case EInterludeState.LaunchStory:
                case EInterludeState.Interlude:
                    return SceneController.Instance.CurrentChapter.interludeSkinAsset;
            }
        }

        private void LateUpdate()
        {
            if(dirty)
            {
                dirty = false;

                if(onSkinChange != null)
                {
                    onSkinChange();
                }
            }
        }
    }
}
