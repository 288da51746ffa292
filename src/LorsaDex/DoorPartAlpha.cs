/*
 * Each LateUpdate, also in edit mode, sets the sprite's alpha to the animated value times the
 * fade-controller value, so neither source overwrites the other. Example: 0.5 and 0.5 give 0.25.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/DoorPartAlpha")]
    [ExecuteInEditMode]
    public class DoorPartAlpha : MonoBehaviour
    {
        SpriteRenderer spriteRenderer;
        public float animatedAlpha = 1f;
        public float fadeControllerAlpha = 1f;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void LateUpdate()
        {
            Color color = spriteRenderer.color;
            color.a = animatedAlpha * fadeControllerAlpha;
            spriteRenderer.color = color;
        }
    }
}
