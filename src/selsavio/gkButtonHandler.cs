/*
 * Caches the gkButton on the same GameObject during Awake and exposes it read-only through Button,
 * without subscribing to any of its events.
 */
using UnityEngine;

namespace selsavio
{
    [AddComponentMenu("LorsaDex/gkButtonHandler")]
    public class gkButtonHandler : MonoBehaviour
    {
        private gkButton button;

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
        }
    }
}
