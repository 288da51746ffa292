/*
 * Recolours the Text on this GameObject with the current interlude skin's textColor each time the
 * skin is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    /**
     * Skin the text color of an interlude
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeSkinComponent_TextColor")]
    public class InterludeSkinComponent_TextColor : InterludeSkinComponent
    {
        private Text textComponent;

        private Text Text
        {
            get
            {
                if(textComponent == null)
                {
                    textComponent = GetComponent<Text>();
                }

                return textComponent;
            }
        }

        protected override void OnSkinChange(InterludeSkin skin)
        {
            Color newColor = skin.textColor.color;
            // The text keeps its current alpha, so only the hue changes and its transparency is
            // preserved.
            newColor.a = Text.color.a;

            Text.color = newColor;
        }
    }
}
