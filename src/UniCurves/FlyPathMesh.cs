/*
 * Builds a ribbon mesh of set thickness along a Bezier curve, in edit mode too, covering only the
 * stretch between pathPercentBegin and pathPercent. The curve is sampled at pathPointCount
 * parameters. Each kept sample yields two vertices placed across the tangent, with v coordinates
 * following approximate arc length and a flat vertex colour. Every Update refreshes the mesh
 * filter and rebuilds the mesh, reusing it by clearing it.
 */
using UnityEngine;

namespace UniCurves
{
	[AddComponentMenu("UniCurves/FlyPathMesh")]
	[ExecuteInEditMode]
	public class FlyPathMesh : MonoBehaviour
	{
		// must not be a property because need to be serialized
		public BezierCurve bezierCurve;

		public float thickness = 0.1f;
		public Color color = Color.white;

		[Range(0, 1)]
		public float pathPercent = 1f;

		[Range(0, 1)]
		public float pathPercentBegin = 0f;

		public int pathPointCount = 30;

		MeshFilter meshFilter;
		Mesh mesh;

		void Awake()
		{
			GetComponents();
			UpdateMesh();
		}

		void OnEnable()
		{
			UpdateMesh();
		}

		void Update()
		{
			GetComponents();
			UpdateMesh();
		}

		void UpdateMesh()
		{
			if (bezierCurve == null || meshFilter == null)
				return;

			if (mesh == null)
			{
				mesh = new Mesh();
			}
			else
			{
				mesh.Clear();
			}

			if (pathPointCount > 0)
			{
				// Index of the last drawn sample: 30 points at pathPercent 0.5 give ceil(15)+1 =
				// 16, clamped to 30, minus 1, which is 15; pathPercent 1 gives 29.
				int pointsLastIndex = Mathf.Clamp(Mathf.CeilToInt(pathPointCount * pathPercent) + 1, 0, pathPointCount) - 1;

				// to take account of the begin factor
				float pointsBeginIndexFloat = pathPercentBegin * pathPointCount;
				// The first drawn sample never comes after the last one: pathPercentBegin 0.2 with
				// 30 points gives 6, so with last index 15 there are 10 pairs.
				int pointsBeginIndex = Mathf.Min(Mathf.FloorToInt(pointsBeginIndexFloat), pointsLastIndex);

				int pointPairCount = pointsLastIndex - pointsBeginIndex + 1;

				int vertexCount = pointPairCount * 2;
				float approximatedCurveLength = bezierCurve.GetCurveLengthApproximation(pathPointCount);

				Vector3[] verticies = new Vector3[vertexCount];
				Vector2[] uv = new Vector2[verticies.Length];

				float currentPathLength = 0f;

				Vector3 pointBegin = Vector3.zero;
				Vector3 pointMirror = Vector3.zero;
				// The loop starts at 0 so path length builds up from the curve start even for
				// skipped samples. The first written pair sits exactly at pathPercentBegin instead
				// of on its sample.
				for (int i = 0; i <= pointsLastIndex; i++)
				{
					int pointPairIndex = i - pointsBeginIndex;

					// Parameters past pathPercent are clamped, so the last pair lands on
					// pathPercent: 15/29 ≈ 0.517 becomes 0.5.
					float pathCurvePercentAbsolute = (float)i / (pathPointCount - 1);
					pathCurvePercentAbsolute = Mathf.Clamp(pathCurvePercentAbsolute, 0, pathPercent);
					
					Vector3 point = bezierCurve.GetPoint(pathCurvePercentAbsolute);

					if (pointPairIndex >= 0)
					{
						float pathCurvePercentAbsoluteMirror = pathCurvePercentAbsolute;
						pointMirror = point;
						if (pointPairIndex == 0)
						{
							pathCurvePercentAbsoluteMirror = pathPercentBegin;
							pointMirror = bezierCurve.GetPoint(pathCurvePercentAbsoluteMirror);
						}

						Vector3 tangent = bezierCurve.GetTangent(pathCurvePercentAbsoluteMirror).normalized;
						Vector3 off = Vector3.Cross(tangent, Vector3.forward);

						Vector3 p1 = pointMirror - off * thickness * 0.5f;
						Vector3 p2 = pointMirror + off * thickness * 0.5f;
						verticies[pointPairIndex] = p1;
						verticies[pointPairIndex + pointPairCount] = p2;
					}

					// prePathLength reaches the drawn vertex, not the sample, and v divides by the
					// whole curve's approximate length, so v is a fraction of the full curve.
					float prePathLength = currentPathLength;
					if (i > 0)
					{
						currentPathLength += (pointBegin - point).magnitude;
						prePathLength += (pointBegin - pointMirror).magnitude;
					}
					pointBegin = point;

					if (pointPairIndex >= 0)
					{
						float factor = prePathLength / approximatedCurveLength;
						uv[pointPairIndex] = new Vector2(0, factor);
						uv[pointPairIndex + pointPairCount] = new Vector2(1, factor);
					}
				}

				// Two triangles join each pair of consecutive pairs: 10 pairs give 9 quads and 54
				// indices, and a single pair yields no triangles.
				int triangleCount = ((pointPairCount - 1) * 2) * 3;
				int[] triangles = new int[triangleCount];
				int triCursor = 0;
				for (int i = 0; i < pointPairCount - 1; i++)
				{
					selsavio.ProceduralMeshUtility.AddQuad(triangles, ref triCursor, i, i + 1, i + pointPairCount + 1, i + pointPairCount, 0);
				}

				mesh.vertices = verticies;
				mesh.uv = uv;
				mesh.triangles = triangles;

				Color32[] colors = new Color32[verticies.Length];
				for (int i = 0; i < colors.Length; i++)
				{
					colors[i] = color;
				}
				mesh.colors32 = colors;

				mesh.RecalculateNormals();
			}

			mesh.name = bezierCurve.name + "_FlyPath";

			meshFilter.sharedMesh = mesh;
		}

		void GetComponents()
		{
			meshFilter = GetComponent<MeshFilter>();
		}
	}
}
