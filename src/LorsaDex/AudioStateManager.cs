/*
 * Singleton that switches between menu and chapter audio by transitioning AudioMixer snapshots
 * over configurable crossfade times. Setting State to Menu schedules the static onBeginMenuAudio
 * event for when the crossfade ends, and setting Chapter cancels that pending call.
 * SetImmediateState switches with no fade and fires the event at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AudioStateManager")]
	public class AudioStateManager : MonoBehaviour
	{
		public static System.Action onBeginMenuAudio;
		
		public enum EState { Chapter, Menu }
		
		public AudioMixerSnapshot menu;
		public AudioMixerSnapshot chapter;
		
		public float menuToChapterCrossFade = 2;
		public float chapterToMenuCrossFade = 2;

		public float chapterSkipOrRestartFadeOut = 1;
		public float chapterSkipOrRestartFadeInDelay = 0.1f;
		public float chapterSkipOrRestartFadeIn = 1;
		
		static AudioStateManager instance = null;
		public static AudioStateManager Instance
		{
			get
			{
				return instance;
			}
		}

		public EState State
		{
			set
			{
				if(value == EState.Menu)
				{
					menu.TransitionTo(chapterToMenuCrossFade);
					// Invoke finds the method by name, so renaming OnBeginMenuAudio breaks this
					// call and the CancelInvoke below.
					Invoke("OnBeginMenuAudio", chapterToMenuCrossFade);
				}
				else
				{
					CancelInvoke("OnBeginMenuAudio");
					chapter.TransitionTo(menuToChapterCrossFade);
				}
			}
		}

		public void SetImmediateState(EState state)
		{
			if (state == EState.Menu)
			{
				menu.TransitionTo(0);
				OnBeginMenuAudio();
			}
			else
			{
				chapter.TransitionTo(0);
			}
		}

		public void FadeOutThenInFromChapterToChapter()
		{
			StartCoroutine(_FadeOutThenInFromChapterToChapter());
		}

		private void Awake()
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

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}		

		/// <summary>
		/// Used for chapter skips or restarts: fades to the menu snapshot, waits for that fade plus
		/// a short delay, then fades back to chapter.
		/// </summary>
		IEnumerator _FadeOutThenInFromChapterToChapter()
		{
			menu.TransitionTo(chapterSkipOrRestartFadeOut);
			// With the defaults of 1 + 0.1, the chapter fade-in starts 1.1 seconds after the
			// fade-out began.
			yield return new WaitForSeconds(chapterSkipOrRestartFadeOut + chapterSkipOrRestartFadeInDelay);
			chapter.TransitionTo(chapterSkipOrRestartFadeIn);
		}

		private void OnBeginMenuAudio()
		{
			if(onBeginMenuAudio != null) {
				onBeginMenuAudio();
			}
		}
	}
}
