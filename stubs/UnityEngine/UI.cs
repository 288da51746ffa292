// Stand-in for Unity's engine API (UnityEngine.UI, UnityEngine.EventSystems, CanvasGroup, CanvasRenderer): not Unity's code;
// plain behaviour for running the game's scripts here. Nothing is drawn or laid out: components keep their values.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class CanvasRenderer : Component
	{
		Color color = Color.white;

		public Color GetColor() { return color; }

		public void SetColor(Color color) { this.color = color; }

		public float GetAlpha() { return color.a; }

		public void SetAlpha(float alpha) { color.a = alpha; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		void OnEnable()
		{
			systems.Add(this);
		}

		void OnDisable()
		{
			systems.Remove(this);
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
	}

	public class GraphicRaycaster : BaseRaycaster
	{
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		// Interactable unless a CanvasGroup on this object or a parent forbids it.
		public bool IsInteractable()
		{
			if (!interactable)
				return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable)
					return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		protected internal override void OnAdded()
		{
			base.OnAdded();
			onClick = new ButtonClickedEvent();
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[System.Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		Vector2 position;

		public RectTransform content;
		public Vector2 velocity;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		protected internal override void OnAdded()
		{
			base.OnAdded();
			onValueChanged = new ScrollRectEvent();
		}

		public Vector2 normalizedPosition
		{
			get { return position; }
			// Here setting the position only stores it and fires onValueChanged at once, and no
			// content moves. Unity's ScrollRect moves its content and reports the change later, in
			// its LateUpdate.
			set
			{
				if (position == value)
					return;
				position = value;
				onValueChanged.Invoke(position);
			}
		}

		public float verticalNormalizedPosition
		{
			get { return position.y; }
			set { normalizedPosition = new Vector2(position.x, value); }
		}
	}

	public class LayoutElement : UIBehaviour
	{
		public float minWidth = -1f;
		public float minHeight = -1f;
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup
	{
	}
}
