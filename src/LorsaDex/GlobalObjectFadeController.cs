/*
 * Puts a copy of the scene background in front of the scene and fades that copy in as the alpha
 * handed to SetAlpha falls. It works as one shared instance. Each time it is redrawn, it reads the
 * material from Background.Instance, swaps in a configured replacement when one exists, and copies
 * the layer of the background or of its layer override. It then sets its own colour alpha to 1 -
 * alpha, so alpha 1 hides the cover and alpha 0 shows it fully.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/GlobalObjectFadeController")]
    public class GlobalObjectFadeController : SceneBehaviour, IFadeController
    {
        /// <summary>
        /// Maps a background material to the material the cover should use in its place.
        /// </summary>
        [System.Serializable]
        public class MaterialOverride
        {
            public Material material_origin;
            public Material material_override;
        }

        /// <summary>
        /// The first instance to wake claims this slot, and later ones destroy their own
        /// GameObject.
        /// </summary>
        private static GlobalObjectFadeController instance = null;
        public static GlobalObjectFadeController Instance { get { return instance; } }

        public Renderer backgroundRenderer = null;
        public List<MaterialOverride> overrides = null;

        private Dictionary<Material, MaterialOverride> overridesByOriginMaterial = new Dictionary<Material, MaterialOverride>();
        /// <summary>
        /// Caches the material last assigned to backgroundRenderer, so that a material is only
        /// assigned when it changes.
        /// </summary>
        private Material material = null;
        private float alpha = 1f;

        public float GetAlpha() { ForceAwake(); return alpha; }

        public void SetAlpha(float value)
        {
            ForceAwake();

            // Skips the redraw when the value is unchanged, which is why OnStartScene goes through
            // _SetAlpha directly.
            if (value == alpha) { return; }

            _SetAlpha(value);
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                Destroy(gameObject);
                return;
            }

            // Each material_origin may appear only once in overrides, because Dictionary.Add
            // throws on a duplicate key.
            overridesByOriginMaterial.Clear();

            foreach (MaterialOverride item in overrides)
            {
                overridesByOriginMaterial.Add(item.material_origin, item);
            }
        }

        protected override void OnAwakeEnd()
        {
            base.OnAwakeEnd();

            // Empties the shared slot only when this object holds it, so a duplicate being torn
            // down cannot clear the real instance.
            if (instance == this) { instance = null; }
        }

        protected override void OnStartScene()
        {
            base.OnStartScene();

            // Forces a redraw at alpha 1, which hides the cover, even when alpha already equals 1.
            _SetAlpha(1f);
        }

        private void _SetAlpha(float value)
        {
            alpha = value;
            UpdateRender();
        }

        private void UpdateRender()
        {
            if (Background.Instance != null)
            {
                Material material_origin = Background.Instance.Renderer.sharedMaterial;

                // When an override applies, the cache holds the replacement, so this test stays
                // true on every call and the lookup and layer copy run again each time. The check
                // just below keeps the renderer from being given the same material again.
                if (material_origin != material)
                {
                    MaterialOverride materialOverride;

                    if (overridesByOriginMaterial.TryGetValue(material_origin, out materialOverride))
                    {
                        material_origin = materialOverride.material_override;
                    }

                    if(material_origin != material)
                    {
                        material = material_origin;
                        backgroundRenderer.material = material;
                    }

                    GameObject layerObject;
                    GameObject layerOverride = Background.Instance.layerOverride;

                    // The layer comes from Background.layerOverride when it is set, and otherwise
                    // from the Background's own GameObject.
                    if (layerOverride == null)
                    {
                        layerObject = Background.Instance.gameObject;
                    }
                    else
                    {
                        layerObject = layerOverride;
                    }

                    backgroundRenderer.gameObject.layer = layerObject.layer;
                }
            }
            else
            {
                // With no Background in the scene, only the layer is reset, and the cached
                // material and renderer material stay as they were.
                backgroundRenderer.gameObject.layer = LayerMask.NameToLayer("Default");
            }

            Color color = backgroundRenderer.material.color;
            // The cover is the inverse of alpha. For example, alpha 0.25 gives a cover alpha of
            // 0.75.
            color.a = 1 - alpha;
            backgroundRenderer.material.color = color;
            // At alpha 1 the cover alpha is 0, so the renderer is turned off instead of being
            // drawn fully transparent.
            backgroundRenderer.enabled = color.a > 0;
        }
    }
}
