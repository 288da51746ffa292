/*
 * One segment of a strip as a quad mesh on this object's MeshFilter, in local space: the bottom
 * edge at height bottom, the top edge at height Top, both centred on x = 0 and width wide.
 * Setting Top rebuilds the mesh.
 */
using UnityEngine;

namespace selsavio
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshFilter))]
	[AddComponentMenu("GK/ProceduralMesh/ProceduralMesh_Strip_Segment")]
	public class ProceduralMesh_Strip_Segment : MonoBehaviour
	{
		// [Members]
		public float width = 1f;
		public float bottom = 0f;
		[SerializeField]
		float top = 1f;

		Mesh mesh;

		// [Properties]
		public float Top
		{
			set
			{
				top = value;
				UpdateMesh();
			}
		}

		// [Methods]
		void Awake()
		{
			UpdateMesh();
		}

		void UpdateMesh()
		{
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			if (meshFilter == null)
				return;
			if (mesh == null)
			{
				mesh = new Mesh();
				mesh.name = name + "_Strip_Segment";
			}

			float halfWidth = width * 0.5f;
			mesh.vertices = new Vector3[]
			{
				new Vector3(-halfWidth, bottom, 0f),
				new Vector3(halfWidth, bottom, 0f),
				new Vector3(halfWidth, top, 0f),
				new Vector3(-halfWidth, top, 0f)
			};
			mesh.uv = new Vector2[]
			{
				new Vector2(0f, 0f),
				new Vector2(1f, 0f),
				new Vector2(1f, 1f),
				new Vector2(0f, 1f)
			};
			// Clockwise as seen from the camera (looking along +z), so the quad faces it.
			int[] triangles = new int[6];
			int cursor = 0;
			ProceduralMeshUtility.AddQuad(triangles, ref cursor, 0, 3, 2, 1, 0);
			mesh.triangles = triangles;
			mesh.RecalculateNormals();

			meshFilter.sharedMesh = mesh;
		}
	}
}
