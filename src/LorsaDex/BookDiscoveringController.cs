/*
 * Drives a book's discovery animation on the default state of layer 0. State starts as Discovered,
 * so Awake freezes the end pose unless JustDiscovered was set before it. In that case the start
 * pose holds until PlayDiscoveringAnimation plays it at speed 1 with its sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/BookDiscoveringController")]
	public class BookDiscoveringController : MonoBehaviour
	{
		public enum EState
		{
			JustDiscovered,
			Discovered
		}

		public UniAudio.SoundAsset discoveringSound;

		EState state = EState.Discovered;
		Animator animator;

		public void PlayDiscoveringAnimation()
		{
			animator.Play(0, 0, 0);
			animator.speed = 1;
			UniAudio.AudioManager.Instance.PlaySound(discoveringSound, 1);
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

		void UpdateState ()
		{
			switch (State)
			{
				case EState.JustDiscovered:
					{
						animator.Play(0, 0, 0);
						animator.speed = 0;
					}
					break;
				case EState.Discovered:
					{
						animator.Play(0, 0, 1);
						animator.speed = 0;
					}break;
			}
		}
	}
}
