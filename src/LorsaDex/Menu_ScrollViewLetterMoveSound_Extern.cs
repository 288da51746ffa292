/*
 * Measures how fast its own object moves vertically and reports that speed to mainController each
 * frame through AddVelocity, so this movement also feeds the scroll sound. Enabling the component
 * resets it, so the first frame only records the position.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/Menu_ScrollViewLetterMoveSound_Extern")]
    public class Menu_ScrollViewLetterMoveSound_Extern : LetterBehaviourBase
    {
        public Menu_ScrollViewLetterMoveSound mainController;

        #region Private Area

        void OnEnable()
        {
            // Without this reset, a position change made while disabled would be reported as one
            // large spike.
            firstUpdate = true;
        }

        void LateUpdate() 
        {
            if (firstUpdate) {
                lastVerticalPosition = VerticalPosition;
                firstUpdate = false;
            }
            else {
                // Absolute local y units per second: moving 15 units in 0.01 s reports 1500.
                var velocity = Mathf.Abs(VerticalPosition - lastVerticalPosition) / Time.deltaTime;
                lastVerticalPosition = VerticalPosition;
                debug_velocityPosition = velocity;

                mainController.AddVelocity(velocity);
            }
        }

        float VerticalPosition
        {
            get {
                return transform.localPosition.y;
            }
        }

        public float debug_velocityPosition;

        float lastVerticalPosition;
        bool firstUpdate = true;
        #endregion Private Area

    } // Menu_ScrollViewLetterMoveSound_Extern
} // namespace LorsaDex
