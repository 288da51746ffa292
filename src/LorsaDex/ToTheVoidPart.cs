/*
 * In play mode, each LateUpdate sets this object's scale and its sprite's alpha from the void zone
 * held by ToTheVoidPartManager. In edit mode it only looks up the sprite. Play mode needs the
 * manager and its voidZone to exist.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ToTheVoidPart")]
    [ExecuteInEditMode]
    public class ToTheVoidPart : MonoBehaviour
    {
        public SpriteRenderer sprite;

        private void Awake()
        {
            GetComponents();
        }

        private void LateUpdate()
        {
            if (Application.isPlaying)
            {
                ToTheVoid_VoidZone voidZone = ToTheVoidPartManager.Instance.voidZone;
                float transparence;
                float scale;
                voidZone.ComputeVoidPercent(this, out transparence, out scale);
                // A uniform scale replaces any scale the part was authored with.
                transform.localScale = Vector3.one * scale;

                Color color = sprite.color;
                color.a = transparence;
                sprite.color = color;
            }
            else
            {
                GetComponents();
            }
        }

        private void GetComponents()
        {
            if (sprite != null)
                return;
            sprite = GetComponentInChildren<SpriteRenderer>();
        }
    }
}
