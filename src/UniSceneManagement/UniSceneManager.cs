/*
 * A single-instance component loads and unloads the scenes listed in its UniSceneGroup. Awake
 * claims the static instance, or destroys the GameObject of a later duplicate, and then applies
 * the group: autoLoad scenes are loaded additively and all others unloaded. RestartApplication
 * first unloads every listed scene and then applies the group again.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace UniSceneManagement
{
	[ExecuteInEditMode]
	public class UniSceneManager : MonoBehaviour
	{
		public static UniSceneManager Instance
		{
			get { return instance; }
		}


		public static bool RuntimeOnly
		{
			get
			{
				// When no instance is registered, RuntimeOnly reports false.
				if( Instance == null )
					return false;

				return Instance.runtimeOnly;
			}
		}

		public UniSceneGroup	sceneGroup	= null;
		public bool				runtimeOnly	= false;

		public void RestartApplication()
		{
			ClearSceneManagementRuntime();
			RestoreSceneManagementRuntime();
		}

		void Awake()
		{
			if( instance == null )
				instance = this;
			else
			{
				// A duplicate returns here, before touching any scene, so only the first instance
				// ever applies a group.
				Debug.LogWarning( "A singleton can only be instantiated once!" );
				Destroy( gameObject );
				return;
			}

			RestoreSceneManagement();
		}

		private void	OnDestroy()
		{
			// Only the registered instance clears the static reference, so a destroyed duplicate
			// leaves the first one in place.
			if( instance == this )
				instance = null;
		}

		void RestoreSceneManagement()
		{
			if( sceneGroup == null )
				return;

			RestoreSceneManagementRuntime();
		}

		/// <summary>
		/// sceneGroup must be set before RestartApplication is called, because neither runtime
		/// method checks it; only Awake's path guards against null.
		/// </summary>
		void ClearSceneManagementRuntime()
		{
			UniScene[] l_aUniScenes = sceneGroup.scenes;
			foreach( UniScene l_rUniScene in l_aUniScenes )
			{
				if( l_rUniScene == null )
					continue;

				// Scenes are addressed by name throughout, not by path.
				SceneManager.UnloadScene( l_rUniScene.name );

			}
		}

		void RestoreSceneManagementRuntime()
		{
			UniScene[] l_aUniScenes = sceneGroup.scenes;
			foreach( UniScene l_rUniScene in l_aUniScenes )
			{
				if( l_rUniScene == null )
					continue;

				if( l_rUniScene.autoLoad )
					SceneManager.LoadScene( l_rUniScene.name, LoadSceneMode.Additive );
				else
				{
					SceneManager.UnloadScene( l_rUniScene.name );
				}
			}
		}


		private static UniSceneManager	instance = null;
	}
}
