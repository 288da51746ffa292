/*
 * Maps a gkInputButtonMapping onto a named Unity input button: pressed-this-frame and held queries
 * forward to Input with buttonName.
 */
using UnityEngine;

namespace selsavio
{
    [AddComponentMenu("GK/Input/gkInputButtonMapping_Button")]
    public class gkInputButtonMapping_Button : gkInputButtonMapping
    {
        public string buttonName;

        public override bool GetButtonDown()
        {
            return Input.GetButtonDown(buttonName);
        }

        public override bool GetButton()
        {
            return Input.GetButton(buttonName);
        }
    }
}
