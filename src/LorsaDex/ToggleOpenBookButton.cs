/*
 * Passes its button click to the book's ToggleOpen, which opens or closes the book, or launches it
 * on a first read.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ToggleOpenBookButton")]
    public class ToggleOpenBookButton : selsavio.gkUIButtonHandler_OnClick
    {
        public BookOpenController bookOpenController;
        
        protected override void OnButtonEvent()
        {
            bookOpenController.ToggleOpen();
        }
    }
} // LorsaDex
