/*
 * Keeps the sprite texture on this GameObject sized to the Resolution settings and paints a brush
 * into it where a ray hits the sprite's plane. Update runs in edit mode too. In it,
 * SpriteCreationUpdate rebuilds the texture and sprite when none exist or when the resolution
 * differs from the last one used, and SpriteSettingsUpdate then copies the wrap and filter modes
 * onto the texture. OnClick turns the hit into pixel coordinates, builds a brush from tinted
 * cursor pixels or a solid rectangle, clips it to the texture and alpha-blends it in. OnClick
 * relies on Update having created the sprite first.
 */
using UnityEngine;
using System;

namespace UniDraw
{
    [ExecuteInEditMode]
    public class UniDrawComponent : MonoBehaviour
    {
        public TextureSettings textureSettings;
        /// <summary>
        /// Changing any field here makes the next Update replace the texture, and that clears
        /// whatever was drawn.
        /// </summary>
        public Resolution resolution = new Resolution(1024, 1024, 100f, TextureFormat.ARGB32, false, true, new Color(0f, 0f, 0f, 0f));

        public Cursor cursor;
        public Color drawColor = Color.black;

        /// <summary>
        /// Holds the resolution the current texture was built with, and each Update compares it
        /// with resolution to detect edits. It is serialized so the comparison keeps working across
        /// serialization.
        /// </summary>
        [SerializeField, HideInInspector]
        private Resolution usedResolution;
        
        [Serializable]
        public struct Resolution
        {
            public int width;
            public int height;
            public float pixelsPerUnit;
            public TextureFormat format;
            public bool mipmap;
            public bool linear;

            public Color defaultColor;

            public Resolution(int width, int height, float pixelsPerUnit, TextureFormat format, bool mipmap, bool linear, Color defaultColor)
            {
                this.width = width;
                this.height = height;
                this.pixelsPerUnit = pixelsPerUnit;
                this.format = format;
                this.mipmap = mipmap;
                this.linear = linear;
                this.defaultColor = defaultColor;
            }

            public Resolution(Resolution otherResolution)
            {
                width = otherResolution.width;
                height = otherResolution.height;
                pixelsPerUnit = otherResolution.pixelsPerUnit;
                format = otherResolution.format;
                mipmap = otherResolution.mipmap;
                linear = otherResolution.linear;
                defaultColor = otherResolution.defaultColor;
            }

            /// <summary>
            /// SpriteCreationUpdate uses this field-wise comparison to decide whether the texture
            /// must be rebuilt.
            /// </summary>
            public bool Equals(Resolution otherResolution)
            {
                return (width == otherResolution.width && 
                height == otherResolution.height && 
                pixelsPerUnit == otherResolution.pixelsPerUnit && 
                format == otherResolution.format && 
                mipmap == otherResolution.mipmap && 
                linear == otherResolution.linear && 
                defaultColor == otherResolution.defaultColor);
            }
        }

        [Serializable]
        public class TextureSettings
        {
            public TextureWrapMode wrapMode = TextureWrapMode.Clamp;
            public FilterMode filterMode = FilterMode.Bilinear;
        }

        [Serializable]
        public class Cursor
        {
            /// <summary>
            /// The brush image's colours are multiplied by drawColor, so a white brush paints in
            /// drawColor.
            /// </summary>
            public Texture2D texture;
            /// <summary>
            /// Rectangle brush size, used only when texture is null.
            /// </summary>
            public int width = 64;
            public int height = 64;

            /// <summary>
            /// Scale for the brush texture: 1 uses its pixels as they are, and any other value
            /// resamples it.
            /// </summary>
            public float size = 1.0f;
        }

        /// <summary>
        /// Paints one brush stamp where the ray meets the plane through this object facing
        /// transform.forward. It returns false if the ray misses the plane or the centre pixel
        /// falls outside the resolution.
        /// </summary>
        public bool OnClick(Ray ray)
        {
            Plane plane = new Plane(transform.forward, transform.position);

            float hitDistance;
            if (plane.Raycast(ray, out hitDistance))
            {
                // The hit point is converted to local space, and its z component is dropped
                // because the sprite lies in the local XY plane.
                Vector2 position = transform.InverseTransformPoint(ray.GetPoint(hitDistance));

                SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
                Texture2D texture = spriteRenderer.sprite.texture;

                // The point is scaled from units to pixels, then shifted by the pivot in pixels:
                // with 100 pixels per unit and a centred 1024x1024 sprite, local (1, -2) becomes
                // (612, 312).
                position *= spriteRenderer.sprite.pixelsPerUnit;
                position += spriteRenderer.sprite.pivot;

                int x = (int) position.x;
                int y = (int) position.y;

                // The bounds check uses resolution, which matches the texture size once Update has
                // built the texture.
                if (x < 0 || x >= resolution.width || y < 0 || y >= resolution.height)
                    return false;

                // Cursor is null - assume the texture is just the area we are drawing
                int cursorWidth = 0;
                int cursorHeight = 0;
                Color[] cursorPixels = null;
                if (cursor.texture != null)
                {
                    cursorWidth = cursor.texture.width;
                    cursorHeight = cursor.texture.height;
                    // At scale 1 the brush pixels are copied directly, and GetPixels needs the
                    // brush texture to be readable.
                    if (cursor.size == 1f)
                    {
                        cursorPixels = cursor.texture.GetPixels(0);
                    }
                    else
                    {
                        // The scaled size truncates: a 64-pixel brush at size 1.5 becomes 96, and
                        // at 0.3 it becomes 19.
                        cursorWidth = (int) (cursorWidth * cursor.size);
                        cursorHeight = (int) (cursorHeight * cursor.size);
                        cursorPixels = new Color[cursorWidth * cursorHeight];

                        for (int x2 = 0; x2 < cursorWidth; x2++)
                        {
                            for (int y2 = 0; y2 < cursorHeight; y2++)
                            {
                                // Bilinear sampling at normalised coordinates resamples the brush
                                // into a row-major layout, x + y * width, the same layout
                                // GetPixels uses.
                                cursorPixels[x2 + y2 * cursorWidth] = cursor.texture.GetPixelBilinear((float) x2 / cursorWidth, (float) y2 / cursorHeight);
                            }
                        }
                    }

                    for (int i=0; i<cursorPixels.Length; i++)
                    {
                        // The componentwise multiply tints the brush and also scales its alpha by
                        // drawColor's alpha.
                        cursorPixels[i] *= drawColor;
                    }
                }
                else
                {
                    cursorWidth = cursor.width;
                    cursorHeight = cursor.height;
                    cursorPixels = new Color[cursorWidth * cursorHeight];

                    for (int i = 0; i < cursorPixels.Length; i++)
                    {
                        cursorPixels[i] = drawColor;
                    }
                }

                // Calculate x/y start and end positions, applying clipping if needed
                int cursorStride = cursorWidth;
                int offsetX = 0;
                int offsetY = 0;
                // Integer halving centres the brush on the hit pixel: a 64-wide brush at x = 10
                // gives minX = -22, so offsetX skips 22 brush columns and 42 remain.
                int minX = x - cursorWidth / 2;
                int maxX = minX + cursorWidth;
                if (minX < 0)
                {
                    offsetX = -minX;
                    cursorWidth += minX;
                    minX = 0;
                }
                // Right-edge clip: with texture width 1024, x = 1010 and a 64-wide brush, maxX is
                // 1042, so the width shrinks by 18 to 46 and ends exactly at 1024.
                if (maxX > texture.width)
                {
                    cursorWidth += texture.width - maxX;
                }

                int minY = y - cursorHeight / 2;
                int maxY = minY + cursorHeight;
                if (minY < 0)
                {
                    offsetY = -minY;
                    cursorHeight += minY;
                    minY = 0;
                }
                if (maxY > texture.height)
                {
                    cursorHeight += texture.height - maxY;
                }

                // Only the clipped rectangle is read, row by row from its lower-left corner, so
                // index i maps to column i % cursorWidth and row i / cursorWidth.
                Color[] existingPixels = texture.GetPixels(minX, minY, cursorWidth, cursorHeight);

                // Write the texture to the image
                for (int i=0; i<existingPixels.Length; i++)
                {
                    // The offsets skip clipped brush columns and rows, and the stride keeps each
                    // row aligned with the full brush.
                    Color cursorColor = cursorPixels[(i % cursorWidth + offsetX) + (i / cursorWidth + offsetY) * cursorStride];
                    // Colour blends by brush alpha while alpha is summed and clamped, so repeated
                    // strokes build opacity: an existing 0.3 plus a brush 0.5 gives 0.8.
                    Color newColor = Color.Lerp(existingPixels[i], cursorColor, cursorColor.a);
                    newColor.a = existingPixels[i].a + cursorColor.a;
                    newColor.a = Mathf.Clamp01(newColor.a);

                    existingPixels[i] = newColor;
                }

                texture.SetPixels(minX, minY, cursorWidth, cursorHeight, existingPixels);
                // Apply uploads the changed pixels to the GPU, and without it the sprite would not
                // show the stroke.
                texture.Apply();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Creation runs before settings so that a texture rebuilt this frame gets the wrap and
        /// filter modes at once.
        /// </summary>
        void Update()
        {
            SpriteCreationUpdate();
            SpriteSettingsUpdate();
        }

        private void SpriteSettingsUpdate()
        {
            SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
                return;

            Sprite sprite = spriteRenderer.sprite;
            if (sprite == null)
                return;

            Texture2D texture = sprite.texture;
            if (texture == null)
                return;

            // These are assigned every frame, so edits to textureSettings take effect without
            // rebuilding the texture.
            texture.wrapMode = textureSettings.wrapMode;
            texture.filterMode = textureSettings.filterMode;
        }

        // Checks whether we need to create a new sprite and texture, and performs this if needed
        private void SpriteCreationUpdate()
        {
            // First, check for a new resolution
            bool needsNewTexture = false;
            // Any change in resolution since the last build forces a new texture.
            if (!resolution.Equals(usedResolution))
            {
                needsNewTexture = true;
            }

            SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                // A missing renderer is added, so later steps always have one to assign the sprite
                // to.
                spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            }

            Sprite sprite = spriteRenderer.sprite;

            Texture2D texture = null;
            if (sprite != null)
            {
                texture = sprite.texture;
            }

            // A rebuild replaces the previous texture, so drawings are lost whenever the
            // resolution changes.
            if (texture == null || sprite == null || needsNewTexture)
            {
                // Start by scrapping the old sprite and creating a new one
                texture = new Texture2D(resolution.width, resolution.height, resolution.format, resolution.mipmap, resolution.linear);
                Color defaultColor = resolution.defaultColor;

                Color[] defaultPixels = new Color[resolution.width * resolution.height];
                for (int i = 0; i < defaultPixels.Length; i++)
                {
                    defaultPixels[i] = defaultColor;
                }

                // Set used resolution
                usedResolution = resolution;

                // Create the sprite
                Rect spriteRect = new Rect(0f, 0f, texture.width, texture.height);
                // With a centred pivot, OnClick adds the pivot in pixels, (width/2, height/2),
                // when it maps hits to pixels.
                Vector2 pivot = new Vector2(0.5f, 0.5f);
                sprite = Sprite.Create(texture, spriteRect, pivot, resolution.pixelsPerUnit);
                spriteRenderer.sprite = sprite;

                // Every pixel is filled with defaultColor so the canvas starts uniform, and Apply
                // then uploads it.
                texture.SetPixels(defaultPixels);
                texture.Apply();
            }
        }

        void OnDrawGizmos()
        {
            // Drawing in local space makes the outline follow position, rotation and scale, so
            // 1024 pixels at 100 per unit shows a 10.24-unit square.
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(Vector3.zero, new Vector3(
                    resolution.width / resolution.pixelsPerUnit,
                    resolution.height / resolution.pixelsPerUnit,
                    0f));
        }
    }
}
