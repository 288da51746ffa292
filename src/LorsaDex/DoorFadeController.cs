/*
 * Writes a fade alpha to every listed DoorPartAlpha and reads it back from the first one. It
 * reports 1 when the list is empty.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/DoorFadeController")]
    public class DoorFadeController : FadeControllerComponent
    {
        public DoorPartAlpha[] doorPartAlphas;

        public override void SetAlpha(float alpha)
        {
            foreach (DoorPartAlpha p in doorPartAlphas)
            {
                p.fadeControllerAlpha = alpha;
            }
        }

        public override float GetAlpha()
        {
            // The first part stands for all of them, since SetAlpha gives each part the same
            // value.
            if (doorPartAlphas.Length > 0)
                return doorPartAlphas[0].fadeControllerAlpha;
            return 1f;
        }
    }
}
