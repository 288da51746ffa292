/*
 * Base component that gives subclasses awake, start and per-scene-start hooks coordinated with
 * SceneController. Awake registers with the controller in play mode and, if the controller already
 * reports the scene as started, runs the scene start at once. A scene start that reaches an
 * inactive object before its first run is deferred until OnEnable. Teardown runs OnStartEnd before
 * unregistering and calling OnAwakeEnd.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SceneBehaviour")]
	public abstract class SceneBehaviour : MonoBehaviour 
	{
		private bool awaken;
		private bool started;
		
		private bool sceneStartedWhenInactive;
		private bool haveSceneStartAtLeastOnce;
		
		private bool firstSceneStart						= true;

		public Scene			Scene							{ get { return gameObject.scene; } }
		public bool				FirstSceneStart					{ get { return firstSceneStart; } }
		public bool				HaveSceneStartAtLeastOnce		{ get { return haveSceneStartAtLeastOnce; } }
		public bool				Started							{ get { return started ; } }
		public bool				Awaken							{ get { return awaken ; } }
		public SceneController	SceneController					{ get { return LorsaDex.SceneController.Instance; } }

		public void NotifyStartScene()
		{
			StartScene();
		}

		public void	ForceAwake()
		{
			Awake();
		}
		public void	ForceStart()
		{
			Start();
		}
		protected virtual void OnStartScene()			{ }
		protected virtual void OnAwake() { }
		protected virtual void OnAwakeEnd()	{ }
		protected virtual void OnStart() { }
		protected virtual void OnStartEnd() { }
		
		/// <summary>
		/// The awaken guard lets ForceAwake run the setup early without Unity's own Awake repeating
		/// it.
		/// </summary>
		void Awake()
		{
			if (awaken)
				return;

			if (Application.isPlaying)
				SceneController.Register(this);

			OnAwake();
			awaken	= true;

			LateSceneStartIfNeeded();
		}

		void Start()
		{
			if (started)
				return;
			started = true;
			OnStart();
		}

		void OnDestroy()
		{
			if (started)
			{
				OnStartEnd();
				started = false;
			}
			if (awaken)
			{
				if (SceneController != null)
					SceneController.Unregister(this);
				OnAwakeEnd();
				awaken	= false;
			}
		}

		void OnEnable()
		{
			if (sceneStartedWhenInactive)
				LateSceneStartIfNeeded();
		}

		void StartScene()
		{
			// The first start needs the object active and enabled; once one has run, later starts
			// also run while inactive. FirstSceneStart is true only inside that first OnStartScene
			// call.
			if (isActiveAndEnabled || haveSceneStartAtLeastOnce)
			{
				OnStartScene();
				firstSceneStart						= false;
				haveSceneStartAtLeastOnce			= true;
				sceneStartedWhenInactive			= false;
			}
			else
				sceneStartedWhenInactive			= true;
		}

		void LateSceneStartIfNeeded()
		{
			if (Application.isPlaying && SceneController != null && SceneController.SceneStarted(this))
				StartScene();
		}
	}
}
