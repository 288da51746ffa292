/*
 * Exercises start-up settings, small helper components and static utilities against exact numbers.
 * Components whose wake-time settings matter go through Woken, so their fields are in place before
 * the object is activated; the rest are added to live objects and stepped with EngineHost frames.
 * One test reaches a private list through reflection, and another adds every data or gizmo-only
 * component to one object and counts them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using selsavio;
using UniSceneManagement;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game.Tests
{
	// J46: start-up settings and small helpers.
	public class HelperTests : GameTestBase
	{
		// Adds T to a new object with its fields set as the scene holds them, then wakes it.
		static T Woken<T>(Action<T> set) where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			// Inactive before AddComponent, so the component cannot wake until set has run and the
			// object is activated.
			go.SetActive(false);
			var component = go.AddComponent<T>();
			set(component);
			go.SetActive(true);
			return component;
		}

		[Fact]
		public void J46_StartUpSettingsApplyWhenTheBootObjectsWake()
		{
			EngineHost.SetScreen(2560, 1440, 400f);
			Quality.LowEnd = true;
			try
			{
				// LowEnd is on only while this component wakes, and the finally block turns it off
				// even if the wake throws, keeping it out of the later components and tests.
				Woken<SetApplicationTargetFramerate>(s => s.lowEndTargetFramerate = 30);
			}
			finally
			{
				Quality.LowEnd = false;
			}
			Woken<SetMultitouch>(s => s.useMultiTouch = false);
			Woken<SetMaxScreenResolution_Mobile>(s => { });

			Assert.Equal(30, Application.targetFrameRate);
			Assert.False(Input.multiTouchEnabled);
			// The longer side is capped at 1920: the screen shrinks by 0.75.
			Assert.Equal(1920, Screen.width);
			// The shorter side scales by the same factor: 1440 times 0.75 is 1080.
			Assert.Equal(1080, Screen.height);
			Assert.Equal(0.75f, SetMaxScreenResolution_Mobile.EffectiveScreenScaleDown, 4);
		}

		[Fact]
		public void J46_RendererSettingsApply()
		{
			SpriteRenderer sprite = null;
			// Qualified because UnityEngine also has a SortingLayer type; the SpriteRenderer is
			// added inside set so it is there when the component wakes.
			Woken<selsavio.SortingLayer>(s => { sprite = s.gameObject.AddComponent<SpriteRenderer>(); s.sortingLayerName = "Front"; s.orderInLayer = 3; });
			var root = Make<setRenderer>("Sprites");
			// The child sprite takes TwoSided shadow casting and shadow receiving from the
			// setRenderer on its parent.
			var child = Make<SpriteRenderer>("Leaf", root.transform);
			var font = new Font { material = new Material(Shader.Find("GUI/Text Shader")) { mainTexture = new Texture2D(4, 4) } };
			var label = Make<TextMesh>("Label");
			label.font = font;
			var labelRenderer = label.gameObject.AddComponent<MeshRenderer>();
			labelRenderer.sharedMaterial = new Material(Shader.Find("Custom/TextNormals"));
			// TextMeshNormals gives the label renderer's material the font material's texture,
			// checked by reference below.
			label.gameObject.AddComponent<TextMeshNormals>();
			EngineHost.Frame();

			Assert.Equal("Front", sprite.sortingLayerName);
			Assert.Equal(3, sprite.sortingOrder);
			Assert.Equal(ShadowCastingMode.TwoSided, child.shadowCastingMode);
			Assert.True(child.receiveShadows);
			Assert.Same(font.material.mainTexture, labelRenderer.material.mainTexture);
		}

		[Fact]
		public void J46_CanvasRenderersTakeTheirColours()
		{
			var source = Make<CanvasRenderer>("Source");
			source.SetColor(new Color(1f, 0f, 0f, 0.5f));
			var fixedAlpha = Make<CanvasRenderer>("Faded");
			var alpha = fixedAlpha.gameObject.AddComponent<CanvasRendererAlpha>();
			// The alpha field overrides the colour's own alpha: green with 0.25.
			alpha.alpha = 0.25f;
			alpha.color = Color.green;
			var text = Make<Text>("Label");
			text.color = new Color(1f, 1f, 1f, 0.8f);
			// With linkAlpha off the text takes the source's red but keeps its own 0.8 alpha,
			// giving (1, 0, 0, 0.8).
			Woken<LinkCanvasRendererColorToTextColor>(l => { l.canvasFrom = source; l.textComponent = text; l.linkAlpha = false; });
			var target = Make<CanvasRenderer>("Target");
			// The target copies the source colour whole, its 0.5 alpha included.
			Woken<LinkCanvasRenderersColor>(l => { l.canvasFrom = source; l.canvasTo = target; });
			EngineHost.Frame();

			Assert.Equal(new Color(0f, 1f, 0f, 0.25f), fixedAlpha.GetColor());
			Assert.Equal(new Color(1f, 0f, 0f, 0.8f), text.color);
			Assert.Equal(source.GetColor(), target.GetColor());
		}

		[Fact]
		public void J46_SpentParticlesDestroyTheirObject()
		{
			var particles = Make<ParticleSystem>("Burst");
			var auto = particles.gameObject.AddComponent<AutoDestroyParticles>();
			auto.particleSystemComponent = particles;
			// Three frames with nothing emitted leave the object alive; it is destroyed only after
			// particles are emitted and then cleared.
			EngineHost.Frames(3);
			Assert.True(particles.gameObject != null);
			particles.Emit(3);
			EngineHost.Frame();
			particles.Clear();
			EngineHost.Frame();
			Assert.True(particles.gameObject == null);
		}

		[Fact]
		public void J46_TagFiltersAndInfluenceRadius()
		{
			var window = new GameObject("Window") { tag = "Window" };
			var door = new GameObject("Door") { tag = "Door" };
			var group = Make<TagFilterGroup>("Filters");
			// tagFilters is private, so the filters go in through reflection: filter 0 keeps
			// Window, filter 1 excludes it, and SelectedFilterIndex picks which one ContainsTag
			// uses.
			var filters = (List<TagFilter>)typeof(TagFilterGroup).GetField("tagFilters", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(group);
			filters.Add(new TagFilter { tags = new List<string> { "Window" } });
			filters.Add(new TagFilter { tags = new List<string> { "Window" }, exclude = true });
			Assert.True(group.ContainsTag(window));
			Assert.False(group.ContainsTag(door));
			group.SelectedFilterIndex = 1;
			Assert.False(group.ContainsTag(window));
			Assert.True(group.ContainsTag(door));

			var influence = Make<RadialForceInfluenceModifier>("Blast");
			influence.scale = 0.5f;
			var body = Make<Rigidbody>("Crate");
			body.transform.position = new Vector3(3f, 4f, 0f);
			// At (3, 4, 0) the body is 5 units from the origin and inside; at (3, 4.1, 0), about
			// 5.08, it is outside.
			Assert.True(influence.InInfluence(1f, body));
			body.transform.position = new Vector3(3f, 4.1f, 0f);
			Assert.False(influence.InInfluence(1f, body));
		}

		[Fact]
		public void J46_GeometryAndSceneUtilities()
		{
			// A fall to a target speeds up under gravity and stops on it.
			var velocity = Vector3.zero;
			// Gravity 10 over a 0.1 s step gives speed 1 and a first move of 0.1; the loop allows
			// up to ten more calls to reach the target, where the velocity is zero.
			var position = gkMovementUtility.FallTo(Vector3.zero, new Vector3(0f, -1f, 0f), ref velocity, 10f, 0.1f);
			// Vector3 and Vector2 == and != compare within a small tolerance, so float rounding in
			// these steps does not fail the checks.
			Assert.True(position == new Vector3(0f, -0.1f, 0f) && velocity == new Vector3(0f, -1f, 0f));
			for (int i = 0; i < 10 && position != new Vector3(0f, -1f, 0f); ++i)
				position = gkMovementUtility.FallTo(position, new Vector3(0f, -1f, 0f), ref velocity, 10f, 0.1f);
			Assert.Equal(new Vector3(0f, -1f, 0f), position);
			Assert.Equal(Vector3.zero, velocity);

			Assert.True(gkSegment2DUtility.SegmentIntersectsSegment(new Vector2(0f, 0f), new Vector2(2f, 2f), new Vector2(0f, 2f), new Vector2(2f, 0f)));
			// The second pair misses, as the other segment lies on x + y = 3 while the first
			// reaches only x + y = 2; the third pair is parallel.
			Assert.False(gkSegment2DUtility.SegmentIntersectsSegment(new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(0f, 3f), new Vector2(3f, 0f)));
			Assert.False(gkSegment2DUtility.SegmentIntersectsSegment(new Vector2(0f, 0f), new Vector2(2f, 0f), new Vector2(0f, 1f), new Vector2(2f, 1f)));
			// On one line, segments meet only where they overlap.
			Assert.True(gkSegment2DUtility.SegmentIntersectsSegment(new Vector2(0f, 0f), new Vector2(2f, 2f), new Vector2(1f, 1f), new Vector2(3f, 3f)));
			// Collinear but apart, (0, 0)-(1, 1) and (2, 2)-(3, 3) share no point.
			Assert.False(gkSegment2DUtility.SegmentIntersectsSegment(new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(2f, 2f), new Vector2(3f, 3f)));

			Assert.True(Vector2DUtility.DirectionFromAngleRad(Mathf.PI / 2f) == Vector2.up);
			var direction = Vector2DUtility.RandomDirection();
			// A random direction is checked only for a non-negative y and unit length.
			Assert.True(direction.y >= 0f && Mathf.Abs(direction.magnitude - 1f) < 1e-5f);

			SceneManager.LoadScene("Level", LoadSceneMode.Additive);
			EngineHost.Frame();
			var holder = new GameObject("Holder");
			var source = Make<AudioSource>("Source", holder.transform);
			// The source sits on a child of the moved holder and is still found; an unknown scene
			// name gives null.
			SceneManager.MoveGameObjectToScene(holder, SceneManager.GetSceneByName("Level"));
			Assert.Same(source, UniSceneManagementUtility.GetComponentInScene<AudioSource>("Level"));
			Assert.Null(UniSceneManagementUtility.GetComponentInScene<AudioSource>("Elsewhere"));
		}

		// Components that only hold data or draw gizmos in the editor.
		static readonly Type[] DataAndGizmoComponents =
		{
			typeof(Anchor), typeof(CrossOver_SeedCollider), typeof(Edition_ColorManager), typeof(Edition_MazeDoorGridController),
			typeof(Edition_MazeLeverController), typeof(Edition_NavigationShortcuts), typeof(InterludeSkinOverride), typeof(InterludeSkip),
			typeof(LaunchStorySkinOverride), typeof(MazeCart), typeof(MazeDoor_MainEntrance), typeof(MazeDoor_MainExit), typeof(MazeDoorBase),
			typeof(MazeDoorEntranceZone), typeof(MazeDoorIndex), typeof(MazeDoorOpenState), typeof(OpeningSkinOverride), typeof(SeedCollider),
			typeof(StateMachineBehaviourHelper), typeof(StoryIndexComponent), typeof(WheelchairPart), typeof(BoxCollider2DGizmo),
			typeof(CameraGizmo), typeof(gkControlNavigator_ControlEnableState), typeof(gkGyroscope_Test_WorldPolarRotationRate),
			typeof(gkGyroscopeDebug), typeof(SelectionBase), typeof(UniCurves.BezierPoint), typeof(UniCurves.BezierTangentPoint),
			typeof(UniLocalisation.FontLocalisationScheme), typeof(UniScene_AutoLoad),
		};

		[Fact]
		public void J46_DataAndGizmoComponentsAddToObjects()
		{
			var go = new GameObject("Everything");
			go.AddComponent<Camera>();
			go.AddComponent<BoxCollider>();
			foreach (var type in DataAndGizmoComponents)
				Assert.NotNull(go.AddComponent(type));
			go.SendMessage("OnDrawGizmos", SendMessageOptions.DontRequireReceiver);
			EngineHost.Frames(2);
			// Plus three for the Transform, Camera and BoxCollider on the object.
			Assert.Equal(DataAndGizmoComponents.Length + 3, go.GetComponents<Component>().Length);

			// An editor colour reaches the materials and colour assets past an empty slot.
			var material = new Material(Shader.Find("Sprites/Default"));
			var asset = ScriptableObject.CreateInstance<ColorAsset>();
			// The checks read the material's _Color property and the asset's color field.
			var colour = new Edition_ColorManager.ColorParameters { color = Color.green, materials = new List<Material> { null, material }, colorAssets = new List<ColorAsset> { null, asset } };
			colour.UpdateAssetsColor(true);
			Assert.Equal(Color.green, material.GetColor("_Color"));
			Assert.Equal(Color.green, asset.color);
		}
	}
}
