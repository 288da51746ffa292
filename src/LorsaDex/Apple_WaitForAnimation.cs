/*
 * Blocks bites while this object is enabled. Enabling sets Wait, and either BiteEnd or disabling
 * clears it; because Wait reacts only to changes, doing both ends the wait once.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/Apple_WaitForAnimation")]
    public class Apple_WaitForAnimation : MonoBehaviour
    {
        public Apple_Bite bite;

        public void BiteEnd()
        {
            bite.Wait = false;
        }

        void OnEnable()
        {
            bite.Wait = true;
        }

        void OnDisable()
        {
            bite.Wait = false;
        }
    }
}
