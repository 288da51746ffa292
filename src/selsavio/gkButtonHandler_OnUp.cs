/*
 * Base for components that run OnButtonEvent whenever the gkButton on the same GameObject raises
 * onUp: Awake finds the button and subscribes, OnDestroy unsubscribes, so subclasses supply only
 * the handler.
 */
using UnityEngine;

namespace selsavio
{
    [AddComponentMenu("LorsaDex/gkButtonHandler_OnUp")]
    public abstract class gkButtonHandler_OnUp : MonoBehaviour
    {
        private gkButton button;

        protected abstract void OnButtonEvent();

        public gkButton Button
        {
            get
            {
                return button;
            }
        }

        void Awake()
        {
            this.button = this.GetComponent<gkButton>();
            this.button.onUp += this.OnButtonEvent;
        }

        void OnDestroy()
        {
            // The null check skips removal when no gkButton was found.
            if (this.button != null)
            {
                this.button.onUp -= this.OnButtonEvent;
            }
        }
    }
}
