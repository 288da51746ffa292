/*
 * Abstract base that calls the subclass's OnButtonEvent each time the Button on the same
 * GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace selsavio
{
    [AddComponentMenu("GK/UI/gkUIButtonHandler_OnClick")]
    public abstract class gkUIButtonHandler_OnClick : MonoBehaviour
    {
        Button button;

        void Awake()
        {
            // A Button must be on this GameObject, or the next line throws.
            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonEvent);
        }

        void OnDestroy()
        {
            // The listener is removed only if a Button was found.
            if (button != null)
            {
                button.onClick.RemoveListener(OnButtonEvent);
            }
        }

        protected abstract void OnButtonEvent();
    }
}
