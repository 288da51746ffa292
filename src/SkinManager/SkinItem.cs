/*
 * Drives one carousel entry. It holds the Skin it shows and the index it was given among the
 * selector's visible items, and it steers its Animator so the entry plays in when selected and
 * back out when deselected. SetSkin stores the skin, then runs the OnSetSkin hook for subclasses,
 * then the onSetSkin callback. Each frame the CanvasGroup alpha follows the skin's Locked flag, so
 * a skin unlocked elsewhere brightens with no call here.
 */
using selsavio;
using System;
using UnityEngine;

namespace SkinManager
{
    [AddComponentMenu("SkinManager/SkinItem")]
	public class SkinItem : MonoBehaviour
	{
		public System.Action onSetSkin;
		public Animator objectAnimator;
		public Transform objectTransform;
		public CanvasGroup canvasGroup;
		public gkControlNavigator_Control controlNavigator;
		public SkinSelector skinSelector;
		public RectTransform rectTransform;
		public float alphaLocked = 0.5f;
		public float alphaUnlocked = 1f;

		public int SkinSelectorDisplayIndex { get { return skinSelectorDisplayIndex; } }
		public Skin Skin { get { return skin; } }

		private Skin skin;
		private int skinSelectorDisplayIndex;

		public void SetSkinSelectorDisplayIndex(int index)
		{
			skinSelectorDisplayIndex = index;
		}
		public void SetSkin(Skin skin)
		{
			this.skin = skin;
			OnSetSkin(skin);

			if (onSetSkin != null)
				onSetSkin();
		}

		public void PlayUnlockAnim()
		{
            objectAnimator.Play(0, 0, 0);
            objectAnimator.Update(0);
            objectAnimator.SetFloat("speedMultiplicator", 1f);
		}

		/// <summary>
		/// With anim, the clip resumes from its current time clamped to 0..1, so a half-played
		/// transition carries on. Without anim, the pose jumps to the end and Update(0) applies it
		/// in the same frame.
		/// </summary>
		public void Select(bool anim)
		{
			if (anim)
				objectAnimator.Play(0, 0, Mathf.Clamp01(objectAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime));
			else
			{
				objectAnimator.Play(0, 0, 1f);
				objectAnimator.Update(0);
            }

			objectAnimator.SetFloat("speedMultiplicator", 1f);
		}

		/// <summary>
		/// Resumes from the clamped current time with speedMultiplicator at -1, the opposite of
		/// Select's 1. The animation therefore heads back from wherever it stands instead of
		/// jumping.
		/// </summary>
		public void Unselect()
		{
			objectAnimator.Play(0, 0, Mathf.Clamp01(objectAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            objectAnimator.SetFloat("speedMultiplicator", -1f);
        }

        protected virtual void OnSetSkin(Skin skin) { }

		/// <summary>
		/// On enable, the current skin's item is posed at the end of the clip. Every other item is
		/// posed at the start with speedMultiplicator 0, so it holds still until Select changes it.
		/// </summary>
		void OnEnable()
		{
            if (skinSelector.skinManager.CurrentSkin == skin)
            {
                objectAnimator.Play(0, 0, 1f);
                objectAnimator.Update(0);
                objectAnimator.SetFloat("speedMultiplicator", 1f);
            }
            else
            {
                objectAnimator.Play(0, 0, 0f);
                objectAnimator.Update(0);
                objectAnimator.SetFloat("speedMultiplicator", 0f);
            }
		}

		void Update()
		{
			if (skin.Locked)
				canvasGroup.alpha = alphaLocked;
			else
				canvasGroup.alpha = alphaUnlocked;
        }
    }
}
