/*
 * Drives a book's completion animation. Awake picks a frozen pose from State, and
 * PlayCompletionAnimation later runs the Completed clip from its start at normal speed and plays
 * the completion sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/BookCompletionController")]
	public class BookCompletionController : MonoBehaviour
	{
		public enum EState
		{
			InProgress,
			JustCompleted,
			Completed
		}

		public UniAudio.SoundAsset completionSound;

		EState state;
		Animator animator;

		public void PlayCompletionAnimation()
		{
			animator.Play("Completed", 0, 0);
			animator.speed = 1;
			UniAudio.AudioManager.Instance.PlaySound(completionSound, 1);
		}

		public EState State
		{
			get { return state; }
			set { state = value; }
		}

		void Awake()
		{
			animator = GetComponent<Animator>();
			UpdateState();
			animator.Update(0);
		}

		/// <summary>
		/// Runs only from Awake, so setting State after Awake does not change the pose.
		/// JustCompleted holds the Completed clip at time 0 and Completed holds it at time 1, both
		/// at speed 0.
		/// </summary>
		void UpdateState ()
		{
			switch (State)
			{
				case EState.InProgress:
					animator.Play("InProgress", 0, 0);
					break;
				case EState.JustCompleted:
					animator.Play("Completed", 0, 0);
					animator.speed = 0;
					break;
				case EState.Completed:
					animator.Play("Completed", 0, 1);
					animator.speed = 0;
					break;
			}
		}
	}
}
