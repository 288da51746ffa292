// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Mesh data (normals and bounds computed), MeshFilter, TextMesh, Font, Light: values are kept, nothing is drawn.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verticesField = new Vector3[0];
		Vector3[] normalsField = new Vector3[0];
		Vector2[] uvField = new Vector2[0];
		Color32[] colors32Field = new Color32[0];
		int[] trianglesField = new int[0];

		// Arrays are copied in and out, as Unity does.
		public Vector3[] vertices { get { return (Vector3[])verticesField.Clone(); } set { verticesField = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])normalsField.Clone(); } set { normalsField = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvField.Clone(); } set { uvField = (Vector2[])value.Clone(); } }
		public Color32[] colors32 { get { return (Color32[])colors32Field.Clone(); } set { colors32Field = (Color32[])value.Clone(); } }

		// Setting triangles recalculates the bounds, as in Unity.
		public int[] triangles
		{
			get { return (int[])trianglesField.Clone(); }
			set
			{
				foreach (int index in value)
					if (index < 0 || index >= verticesField.Length)
						throw new ArgumentException("Mesh.triangles: some indices reference out of bounds vertices");
				trianglesField = (int[])value.Clone();
				RecalculateBounds();
			}
		}

		public Bounds bounds { get; set; }

		public void Clear()
		{
			verticesField = new Vector3[0];
			normalsField = new Vector3[0];
			uvField = new Vector2[0];
			colors32Field = new Color32[0];
			trianglesField = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verticesField.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			var b = new Bounds(verticesField[0], Vector3.zero);
			foreach (var v in verticesField)
				b.Encapsulate(v);
			bounds = b;
		}

		// Each vertex gets the normalized sum of its triangles' face normals (weighted by area); clockwise triangles face the viewer.
		public void RecalculateNormals()
		{
			var result = new Vector3[verticesField.Length];
			for (int i = 0; i + 2 < trianglesField.Length; i += 3)
			{
				int a = trianglesField[i], b = trianglesField[i + 1], c = trianglesField[i + 2];
				Vector3 n = Vector3.Cross(verticesField[b] - verticesField[a], verticesField[c] - verticesField[a]);
				result[a] += n;
				result[b] += n;
				result[c] += n;
			}
			for (int i = 0; i < result.Length; ++i)
				result[i] = result[i].normalized;
			normalsField = result;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public float characterSize { get; set; } = 1f;
		public FontStyle fontStyle { get; set; }
	}

	public enum LightType { Spot, Directional, Point, Area }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float shadowStrength { get; set; } = 1f;
	}
}
