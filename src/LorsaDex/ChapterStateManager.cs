/*
 * Scene-wide singleton that, when a chapter's fade-in finishes, can advance StepController and
 * then raises the static onChapterFadeInComplete event.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/ChapterStateManager")]
	public class ChapterStateManager : MonoBehaviour
	{
		public static Action	onChapterFadeInComplete;

		#region SINGLETON
		static ChapterStateManager instance = null;
		public static ChapterStateManager Instance
		{
			get
			{
				return instance;
			}
		}
		#endregion

		/// <summary>
		/// The step is advanced before listeners run. It is skipped when nextStep is false or no
		/// StepController exists.
		/// </summary>
		public void NotifyChapterFadeInComplete(bool nextStep = true)
		{
			if (nextStep && StepController.Instance != null)
				StepController.Instance.NextStep();
			if (onChapterFadeInComplete != null)
				onChapterFadeInComplete();
		}

		#region UNITY LIFECYCLE

		/// <summary>
		/// The first instance claims the slot. In play mode later ones are destroyed, while in edit
		/// mode they stay but are not registered.
		/// </summary>
		void Awake()
		{
			if (instance == null)
				instance = this;
			else if (Application.isPlaying)
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return ;
			}
		}
		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
		#endregion
	}
}
