using UnityEngine;

namespace LorsaDex
{
    /**
     * This component force an update of the skin.
     * It is used when you want to skin a custom map or texture
     * Could be used to initialize relative UI in edit mode.
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeSkinComponent")]
    public abstract class InterludeSkinComponent : MonoBehaviour
    {
        private bool dirty;

        /**
         * Update the skinning of this skin component
         */
        public void UpdateSkin()
        {
            if(InterludeSkinManager.Instance == null)
            {
                return;
            }

            InterludeSkin skin = InterludeSkinManager.Instance.CurrentSkin;

            if(skin == null)
            {
                return;
            }

            OnSkinChange(skin);
        }

        /**
         * Called specified behaviour to update the skin
         */
        protected virtual void OnSkinChange(InterludeSkin skin)
        {

        }

        // MonoBehaviour ======================

        private void Awake()
        {
            InterludeSkinManager.onSkinChange += _OnSkinChange;
        }

        private void OnEnable()
        {
            UpdateSkin();
        }

        private void OnDestroy()
        {
            InterludeSkinManager.onSkinChange -= _OnSkinChange;
        }

        private void _OnSkinChange()
        {
            UpdateSkin();
        }
    }
}
