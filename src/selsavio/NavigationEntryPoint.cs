/*
 * Gives the EventSystem's selection to a chosen object when this component becomes enabled, and
 * again whenever nothing is selected and the player pushes a direction. OnEnable only raises a
 * flag, and the selection happens on the next Update, which also runs in the editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace selsavio
{
    [ExecuteInEditMode, AddComponentMenu("GK/UI/NavigationEntryPoint")]
    public class NavigationEntryPoint : MonoBehaviour
    {
        /// <summary>
        /// Object that receives the selection; leaving it null clears the current selection
        /// instead.
        /// </summary>
        public GameObject selectOnEnable;

        bool justEnabled = true;

        void OnEnable()
        {
            justEnabled = true;
        }

        void Update()
        {
            // The first Update after enabling always selects, whatever is currently selected.
            if (justEnabled)
            {
                justEnabled = false;
                EntryPointActivation();
            }
            else
            {
                // if there's no active selection
                if (NoActiveSelection())
                {
                    // if there's input that indicates movement
                    if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
                    {
                        // select the default gameObject
                        EntryPointActivation();
                    }
                }
            }
        }

        bool NoActiveSelection()
        {
            // A missing EventSystem counts as no selection, and EntryPointActivation then returns
            // without doing anything.
            if (EventSystem.current == null) { return true; }
            return (EventSystem.current.currentSelectedGameObject == null);
        }

        void EntryPointActivation()
        {
            if (EventSystem.current == null) { return; }
            EventSystem.current.SetSelectedGameObject(selectOnEnable);
        }
    }
}
