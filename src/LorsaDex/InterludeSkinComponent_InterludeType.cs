/*
 * Sets SelectedIndex of the ActivationSelector on this GameObject to the current skin's
 * interludeType each time the base component refreshes the skin, whether on enable or on a skin
 * change.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
    /**
     * This class select a children based on the interlude type
     */
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/InterludeSkinComponent_InterludeType")]
    public class InterludeSkinComponent_InterludeType : InterludeSkinComponent
    {
        private ActivationSelector selector;

        private ActivationSelector Selector
        {
            get
            {
                if(selector == null)
                {
                    selector = GetComponent<ActivationSelector>();
                }

                return selector;
            }
        }

        protected override void OnSkinChange(InterludeSkin skin)
        {
            Selector.SelectedIndex = skin.interludeType;
        }
    }
}
