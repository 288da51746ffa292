/*
 * Base for components that react to press and release of the gkButton on the same GameObject.
 * onDown calls OnButtonEvent_Begin and onUp calls OnButtonEvent_End. Awake subscribes both
 * handlers and OnDestroy removes both, so subclasses implement only the two handlers.
 */
using UnityEngine;

namespace selsavio
{
    [AddComponentMenu("LorsaDex/gkButtonHandler_OnDown_OnUp")]
    public abstract class gkButtonHandler_OnDown_OnUp : MonoBehaviour
    {
        private gkButton button;

        protected abstract void OnButtonEvent_Begin();

        protected abstract void OnButtonEvent_End();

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
            this.button.onDown += this.OnButtonEvent_Begin;
            this.button.onUp += this.OnButtonEvent_End;
        }

        void OnDestroy()
        {
            // Both handlers are removed together here, mirroring Awake.
            if (this.button != null)
            {
                this.button.onDown -= this.OnButtonEvent_Begin;
                this.button.onUp -= this.OnButtonEvent_End;
            }
        }
    }
}
