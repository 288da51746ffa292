/*
 * Follows the touch that holds the controlled button: where it began, where it is, its finger id,
 * and how fast it moves (swipe, in world units per second at the controller's depth, as the pulls
 * move their bodies). Positions are read from the button, so they are already right inside its
 * onDown handlers; the swipe is sampled once per frame.
 */
using System;
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/Touch/gkTouchButtonController")]
	public class gkTouchButtonController : MonoBehaviour
	{
		[Serializable]
		public class Swipe
		{
			// Time over which SwipeSpeed follows the immediate speed.
			public float smoothTime = 0.1f;

			float swipeSpeed;
			float immediateSwipeSpeed;
			Vector2 lastPosition;

			public float SwipeSpeed
			{
				get { return swipeSpeed; }
			}

			// Speed over the last frame.
			public float ImmediateSwipeSpeed
			{
				get { return immediateSwipeSpeed; }
			}

			public void Begin(Vector2 position)
			{
				swipeSpeed = 0f;
				immediateSwipeSpeed = 0f;
				lastPosition = position;
			}

			public void Sample(Vector2 position, float deltaTime)
			{
				if (deltaTime <= 0f)
				{
					return;
				}
				immediateSwipeSpeed = (position - lastPosition).magnitude / deltaTime;
				lastPosition = position;
				swipeSpeed += (immediateSwipeSpeed - swipeSpeed) * Mathf.Clamp01(deltaTime / smoothTime);
			}
		}

		// [Members]
		public gkButton controlledButton;

		public Swipe swipe = new Swipe();

		bool following;

		// [Properties]
		public Vector2 StartTouchPosition
		{
			get { return controlledButton.TouchStartPosition; }
		}

		public Vector2 CurrentTouchPosition
		{
			get { return controlledButton.TouchPosition; }
		}

		// Finger id of the touch (0 for the mouse).
		public int CurrentTouchIndex
		{
			get { return controlledButton.TouchId; }
		}

		// [Methods]
		void LateUpdate()
		{
			if (!controlledButton.Pressed)
			{
				following = false;
				return;
			}

			if (!following)
			{
				following = true;
				swipe.Begin(gkTouchUtility.ScreenToWorldPosition(controlledButton.TouchStartPosition, transform));
			}
			swipe.Sample(gkTouchUtility.ScreenToWorldPosition(controlledButton.TouchPosition, transform), Time.deltaTime);
		}
	}
}
