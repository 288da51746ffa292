/*
 * Applies the current interlude skin's background material to the Image on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    /**
     * Skin the background image
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeSkinComponent_BackgroundColor")]
    public class InterludeSkinComponent_BackgroundColor : InterludeSkinComponent
    {
        private Image image;

        /// <summary>
        /// Fetched on first use and then cached, because OnSkinChange can run from the base
        /// OnEnable, including in edit mode.
        /// </summary>
        private Image Image
        {
            get
            {
                if(image == null)
                {
                    image = GetComponent<Image>();
                }

                return image;
            }
        }

        protected override void OnSkinChange(InterludeSkin skin)
        {
            Image.material = skin.backgroundMaterial;
        }
    }
}
