using UniCurves;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class CurveTests : GameTestBase
	{
		// A curve at world (1, 2) from local (0, 0) to (4, 0), leaving towards (1, 1) and arriving from (3, 1);
		// built inactive, as a scene is, and then switched on.
		static BezierCurve MakeCurve(GameObject root)
		{
			root.SetActive(false);
			root.transform.position = new Vector3(1f, 2f, 0f);
			var curve = root.AddComponent<BezierCurve>();
			var start = Child<BezierPoint>("Start", root.transform, Vector3.zero);
			start.rightTangent = Child<BezierTangentPoint>("Out", start.transform, new Vector3(1f, 1f, 0f));
			var end = Child<BezierPoint>("End", root.transform, new Vector3(4f, 0f, 0f));
			end.leftTangent = Child<BezierTangentPoint>("In", end.transform, new Vector3(-1f, 1f, 0f));
			return curve;
		}

		[Fact]
		public void J42_CurveGivesPointsTangentsColliderMeshAndPlanePlace()
		{
			var root = new GameObject("Path");
			var curve = MakeCurve(root);
			var edge = root.AddComponent<EdgeCollider2D>();
			root.AddComponent<BezierCurve_2DCollider>();
			var trail = Make<MeshFilter>("Trail");
			trail.gameObject.SetActive(false);
			var mesh = trail.gameObject.AddComponent<FlyPathMesh>();
			mesh.bezierCurve = curve;
			mesh.pathPointCount = 5;
			mesh.thickness = 0.2f;
			var plane = Make<PlaneFlyPathController>("Plane");
			plane.bezierCurve = curve;
			plane.positionPercent = 0f;
			root.SetActive(true);
			trail.gameObject.SetActive(true);

			Near(new Vector3(1f, 2f, 0f), curve.GetPoint(0f), 1e-4f);
			Near(new Vector3(3f, 2.75f, 0f), curve.GetPoint(0.5f), 1e-4f);
			Near(new Vector3(5f, 2f, 0f), curve.GetPoint(1f), 1e-4f);
			Near(new Vector3(3f, 3f, 0f), curve.GetTangent(0f), 1e-4f);
			Near(new Vector3(4.5f, 0f, 0f), curve.GetTangent(0.5f), 1e-4f);

			// The collider holds the curve's vertices in its own space.
			var points = edge.points;
			Assert.Equal(11, points.Length);
			Near(Vector2.zero, points[0], 1e-4f);
			Near(new Vector2(2f, 0.75f), points[5], 1e-4f);
			Near(new Vector2(4f, 0f), points[10], 1e-4f);

			// The trail is a strip of 5 vertex pairs, 0.2 wide across the curve, its v running 0 to 1 along it.
			var built = trail.sharedMesh;
			Assert.Equal("Path_FlyPath", built.name);
			var vertices = built.vertices;
			Assert.Equal(10, vertices.Length);
			Near(new Vector3(3f, 2.85f, 0f), vertices[2], 1e-4f);
			Near(new Vector3(3f, 2.65f, 0f), vertices[7], 1e-4f);
			Assert.Equal(new[] { 0, 1, 6, 0, 6, 5 }, built.triangles[0..6]);
			Assert.Equal(24, built.triangles.Length);
			Assert.Equal(0f, built.uv[0].y);
			Assert.Equal(1f, built.uv[4].y, 4);

			// The plane sits on the curve and points along it.
			EngineHost.Frame();
			Near(new Vector3(1f, 2f, 0f), plane.transform.position, 1e-4f);
			Near(new Vector3(1f, 1f, 0f).normalized, plane.transform.up, 1e-4f);
			plane.positionPercent = 0.5f;
			EngineHost.Frame();
			Near(new Vector3(3f, 2.75f, 0f), plane.transform.position, 1e-4f);
			Near(new Vector3(1f, 0f, 0f), plane.transform.up, 1e-4f);
		}

		[Fact]
		public void TrailShowsOnlyItsPartOfTheCurve()
		{
			var curve = MakeCurve(new GameObject("Path"));
			curve.gameObject.SetActive(true);
			var trail = Make<MeshFilter>("Trail");
			var mesh = trail.gameObject.AddComponent<FlyPathMesh>();
			mesh.bezierCurve = curve;
			mesh.pathPointCount = 5;
			mesh.thickness = 0.2f;

			// The first half ends at the curve's middle: the points past it are held there.
			mesh.pathPercent = 0.5f;
			EngineHost.Frame();
			var vertices = trail.sharedMesh.vertices;
			Assert.Equal(8, vertices.Length);
			Near(new Vector3(3f, 2.85f, 0f), vertices[2], 1e-4f);
			Near(new Vector3(3f, 2.85f, 0f), vertices[3], 1e-4f);

			// From a quarter to the end: the first pair sits at the quarter.
			mesh.pathPercent = 1f;
			mesh.pathPercentBegin = 0.25f;
			EngineHost.Frame();
			vertices = trail.sharedMesh.vertices;
			Assert.Equal(8, vertices.Length);
			Vector3 quarter = curve.GetPoint(0.25f);
			Near(quarter, (vertices[0] + vertices[4]) * 0.5f, 1e-4f);
			Near(new Vector3(5f, 2f, 0f), (vertices[3] + vertices[7]) * 0.5f, 1e-4f);

			// Begun at the end, it is one pair there.
			mesh.pathPercentBegin = 1f;
			EngineHost.Frame();
			Assert.Equal(2, trail.sharedMesh.vertices.Length);
			Near(new Vector3(5f, 2f, 0f), (trail.sharedMesh.vertices[0] + trail.sharedMesh.vertices[1]) * 0.5f, 1e-4f);

			// A curve of one point holds there, and with none at its own place.
			var single = new GameObject("Single");
			single.transform.position = new Vector3(-2f, 0f, 0f);
			var lone = single.AddComponent<BezierCurve>();
			Near(new Vector3(-2f, 0f, 0f), lone.GetPoint(0.5f), 1e-4f);
			Child<BezierPoint>("Only", single.transform, new Vector3(0f, 1f, 0f));
			Near(new Vector3(-2f, 1f, 0f), lone.GetPoint(0.5f), 1e-4f);
			Assert.Equal(Vector3.zero, lone.GetTangent(0.5f));
		}
	}
}
