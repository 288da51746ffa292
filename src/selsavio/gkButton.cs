/*
 * A button pressed by a touch, or by the mouse when there is no touch, that begins on its zone:
 * the gkTouchZoneBase on its object or, without one, its 2D colliders. The press follows that
 * touch (its finger id; 0 for the mouse) until it ends. onDown is raised on press, onUp on release
 * and then onClick if the release point is still on the button. A disabled button reacts to
 * nothing, and disabling it during a press releases it without a click.
 */
using System;
using UnityEngine;

namespace selsavio
{
	[AddComponentMenu("GK/Input/Touch/gkButton")]
	public class gkButton : MonoBehaviour
	{
		// [Members]
		public Action onClick;
		public Action onDown;
		public Action onUp;

		bool pressed;
		bool pressedByMouse;
		int touchId;
		Vector2 touchStartPosition;
		Vector2 touchPosition;

		// [Properties]
		public bool Pressed
		{
			get { return pressed; }
		}

		// Finger id of the touch that holds the button (0 for the mouse).
		public int TouchId
		{
			get { return touchId; }
		}

		// Screen positions of the last press: where it began, and where it is now (or was released).
		public Vector2 TouchStartPosition
		{
			get { return touchStartPosition; }
		}

		public Vector2 TouchPosition
		{
			get { return touchPosition; }
		}

		// [Methods]
		bool ContainsScreenPoint(Vector2 screenPoint)
		{
			Camera camera = Camera.main;
			gkTouchZoneBase zone = GetComponent<gkTouchZoneBase>();
			if (zone != null)
			{
				return zone.ContainsScreenPoint(screenPoint, camera);
			}

			foreach (Collider2D collider in GetComponents<Collider2D>())
			{
				if (collider.enabled && collider.OverlapPoint(gkTouchUtility.ScreenToWorldPosition(screenPoint, collider.transform)))
				{
					return true;
				}
			}
			return false;
		}

		void Update()
		{
			if (pressed)
			{
				UpdatePress();
			}
			else
			{
				LookForPress();
			}
		}

		void OnDisable()
		{
			if (pressed)
			{
				Release(false);
			}
		}

		void LookForPress()
		{
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					if (touch.phase == TouchPhase.Began && ContainsScreenPoint(touch.position))
					{
						Press(touch.fingerId, touch.position, false);
						return;
					}
				}
			}
			else if (Input.GetMouseButtonDown(0) && ContainsScreenPoint(Input.mousePosition))
			{
				Press(0, Input.mousePosition, true);
			}
		}

		void UpdatePress()
		{
			if (pressedByMouse)
			{
				touchPosition = Input.mousePosition;
				if (!Input.GetMouseButton(0))
				{
					Release(true);
				}
				return;
			}

			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				if (touch.fingerId == touchId)
				{
					touchPosition = touch.position;
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						Release(touch.phase == TouchPhase.Ended);
					}
					return;
				}
			}
			// The touch is gone without an end phase: released where it was last seen.
			Release(true);
		}

		void Press(int id, Vector2 position, bool byMouse)
		{
			pressed = true;
			pressedByMouse = byMouse;
			touchId = id;
			touchStartPosition = position;
			touchPosition = position;

			if (onDown != null)
			{
				onDown();
			}
		}

		void Release(bool canClick)
		{
			pressed = false;

			if (onUp != null)
			{
				onUp();
			}
			if (canClick && onClick != null && ContainsScreenPoint(touchPosition))
			{
				onClick();
			}
		}
	}
}
