/*
 * Finds the first component of type T in a loaded scene, given by name or by Scene handle. It
 * searches each root GameObject and its children in root order, and returns default(T) for an
 * invalid or unloaded scene or when nothing matches.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace UniSceneManagement {

    public static class UniSceneManagementUtility {

        public static T GetComponentInScene<T>(string sceneName) {
            // GetSceneByName only searches loaded scenes, so an unknown name yields an invalid
            // Scene and therefore default(T).
            return GetComponentInScene<T>(SceneManager.GetSceneByName(sceneName));
        }

        public static T GetComponentInScene<T>(Scene scene) {
            if (scene.IsValid() && scene.isLoaded) {
				GameObject[] l_aGameObjects = scene.GetRootGameObjects();
				foreach( GameObject l_rGameObject in l_aGameObjects )
				{
					// GetComponentInChildren checks the root object itself before its children.
					T l_rComponent = l_rGameObject.GetComponentInChildren<T>();
					if( l_rComponent != null )
						return l_rComponent;
				}
            }
            return default(T);
        }
    }
}
