// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Renderers, materials, textures (a real pixel array) and sprites: values are kept, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] materialsField = new Material[1];

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;

		protected internal override void OnAdded()
		{
			base.OnAdded();
			materialsField = (Material[])materialsField.Clone(); // an instantiated copy must not share the array
		}

		public Material sharedMaterial
		{
			get { return materialsField.Length > 0 ? materialsField[0] : null; }
			set { if (materialsField.Length == 0) materialsField = new Material[1]; materialsField[0] = value; }
		}

		// Reading material(s) gives this renderer its own copies, made once and kept, as in Unity.
		public Material material
		{
			get { return materialsField.Length > 0 ? OwnMaterial(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < materialsField.Length; ++i)
					OwnMaterial(i);
				return (Material[])materialsField.Clone();
			}
		}

		Material OwnMaterial(int index)
		{
			Material m = materialsField[index];
			if (m != null && m.owner != this)
			{
				m = new Material(m) { name = m.name + " (Instance)", owner = this };
				materialsField[index] = m;
			}
			return m;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// No shader files exist here: every name gives one shader object of that name.
		public static Shader Find(string name)
		{
			Shader s;
			// Unity returns null for a name that matches no shader, but this stub never does.
			if (!shaders.TryGetValue(name, out s))
				shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Renderer owner;

		public Material(Shader shader)
		{
			this.shader = shader;
			colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Shader shader { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public float GetFloat(string propertyName)
		{
			float f;
			return floats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum TextureWrapMode { Repeat, Clamp }

	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		protected int widthField;
		protected int heightField;

		public int width { get { return widthField; } }
		public int height { get { return heightField; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}

	// Pixels are kept as Colors, row by row from the bottom-left; mip levels are computed from level 0 when read.
	public class Texture2D : Texture
	{
		Color[] pixels;
		readonly bool mipmap;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

		/// <summary>
		/// The linear argument is ignored in this stub, while Unity uses it to choose whether the
		/// texture is sampled as linear or as sRGB data.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			widthField = width;
			heightField = height;
			this.format = format;
			this.mipmap = mipmap;
			// Colors are stored at full float precision whatever the format, unlike Unity, where
			// RGBA32 keeps 8 bits per channel, so 0.3 reads back as about 0.302; RGB24 drops
			// alpha, which then reads 1, and Alpha8 keeps only alpha.
			pixels = new Color[width * height];
		}

		public TextureFormat format { get; private set; }

		int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp)
				return v < 0 ? 0 : (v >= size ? size - 1 : v);
			v %= size;
			return v < 0 ? v + size : v;
		}

		public Color GetPixel(int x, int y) { return pixels[Wrap(x, width) + Wrap(y, height) * width]; }

		// u, v in 0..1; texel centres lie at half-texel offsets.
		public Color GetPixelBilinear(float u, float v)
		{
			float px = u * width - 0.5f, py = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(px), y0 = Mathf.FloorToInt(py);
			float fx = px - x0, fy = py - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(bottom, top, fy);
		}

		public Color[] GetPixels() { return GetPixels(0); }

		public Color[] GetPixels(int miplevel)
		{
			if (miplevel == 0)
				return (Color[])pixels.Clone();
			if (!mipmap || miplevel < 0 || (width >> miplevel) == 0 && (height >> miplevel) == 0)
				throw new ArgumentException("Invalid mip level " + miplevel);
			// Each texel of the level is the average of the level-0 block it covers.
			int step = 1 << miplevel, w = Math.Max(1, width >> miplevel), h = Math.Max(1, height >> miplevel);
			var result = new Color[w * h];
			for (int y = 0; y < h; ++y)
				for (int x = 0; x < w; ++x)
				{
					Color sum = new Color(0f, 0f, 0f, 0f);
					int n = 0;
					for (int by = y * step; by < Math.Min(height, (y + 1) * step); ++by)
						for (int bx = x * step; bx < Math.Min(width, (x + 1) * step); ++bx, ++n)
							sum += pixels[bx + by * width];
					result[x + y * w] = sum / n;
				}
			return result;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			var result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; ++j)
				Array.Copy(pixels, x + (y + j) * width, result, j * blockWidth, blockWidth);
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length < pixels.Length)
				throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Array size must be at least blockWidth*blockHeight");
			for (int j = 0; j < blockHeight; ++j)
				Array.Copy(colors, j * blockWidth, pixels, x + (y + j) * width, blockWidth);
		}

		void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
				throw new ArgumentException("Texture rectangle is out of bounds");
		}

		// Uploading to a GPU has no counterpart here: the pixel array is already what is read back.
		public void Apply() { }
	}

	public class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Vector2 pivot { get; private set; }

		// Local bounds in units, around the pivot.
		public Bounds bounds
		{
			get
			{
				var size = new Vector2(rect.width, rect.height);
				return new Bounds((size * 0.5f - pivot) / pixelsPerUnit, size / pixelsPerUnit);
			}
		}

		// pivot is normalized (0..1 over rect); the sprite keeps it in pixels.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
