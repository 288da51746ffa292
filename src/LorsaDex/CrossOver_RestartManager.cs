/*
 * Scene singleton that calls RestartChapter with 2 on the scene controller and then raises the
 * static onRestartLevel event.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CrossOver_RestartManager")]
    public class CrossOver_RestartManager : SceneBehaviour
    {
        /// <summary>
        /// The event is static, so subscribers outlive any single instance and must unsubscribe
        /// themselves.
        /// </summary>
        public static Action onRestartLevel;

        private static CrossOver_RestartManager instance;

        public static CrossOver_RestartManager Instance
        {
            get { return instance; }
        }

        public void RestartLevel()
        {
            SceneController.Instance.RestartChapter(2);
            // Listeners run only after the RestartChapter call has returned.
            if (onRestartLevel != null) onRestartLevel();
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                Destroy(gameObject);
                return;
            }
        }

        void OnDestroy()
        {
            // Only the stored instance clears the reference, so a duplicate being destroyed leaves
            // the live one registered.
            if (instance == this) instance = null;
        }
    }
}
