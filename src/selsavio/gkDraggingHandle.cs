/*
 * Turns a press of its button into a drag: the drag starts when the button goes down and stops
 * when it comes up (or is disabled). Positions are in screen space, read from the touch button
 * controller that follows the pressing touch; the pull components turn them into world points.
 */
using System;
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/Touch/gkDraggingHandle")]
	public class gkDraggingHandle : MonoBehaviour
	{
		// [Members]
		public gkButton button;
		public gkTouchButtonController touchButtonController;

		public Action<gkDraggingHandle> onStartDragging;
		public Action<gkDraggingHandle> onStopDragging;

		bool isDragging;

		// [Properties]
		public bool IsDragging
		{
			get { return isDragging; }
		}

		public Vector2 DraggingStartPosition
		{
			get { return touchButtonController.StartTouchPosition; }
		}

		public Vector2 DraggingPosition
		{
			get { return touchButtonController.CurrentTouchPosition; }
		}

		// [Methods]
		void Awake()
		{
			button.onDown += OnDown;
			button.onUp += OnUp;
		}

		void OnDestroy()
		{
			if (button != null)
			{
				button.onDown -= OnDown;
				button.onUp -= OnUp;
			}
		}

		void OnDown()
		{
			isDragging = true;
			if (onStartDragging != null)
			{
				onStartDragging(this);
			}
		}

		void OnUp()
		{
			if (!isDragging)
			{
				return;
			}
			isDragging = false;
			if (onStopDragging != null)
			{
				onStopDragging(this);
			}
		}
	}
}
