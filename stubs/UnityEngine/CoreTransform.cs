// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Transform and RectTransform: hierarchy, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionField = Vector3.zero;
		Quaternion localRotationField = Quaternion.identity;
		Vector3 localScaleField = Vector3.one;

		internal void CopyFrom(Transform other)
		{
			localPositionField = other.localPositionField;
			localRotationField = other.localRotationField;
			localScaleField = other.localScaleField;
			parentField = other.parentField;
			children.AddRange(other.children);
			if (parentField != null)
				parentField.children[parentField.children.IndexOf(other)] = this;
			foreach (var child in children)
				child.parentField = this;
		}

		public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }

		public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }

		public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

		public Vector3 localEulerAngles { get { return localRotationField.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get
			{
				var s = localScaleField;
				for (var p = parentField; p != null; p = p.parentField)
					s = Vector3.Scale(s, p.localScaleField);
				return s;
			}
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var local = Matrix4x4.TRS(localPositionField, localRotationField, localScaleField);
				return parentField == null ? local : parentField.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4(position); }

		public Vector3 TransformVector(Vector3 vector) { return localToWorldMatrix.MultiplyVector(vector); }

		public Vector3 InverseTransformVector(Vector3 vector) { return worldToLocalMatrix.MultiplyVector(vector); }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			var q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				localRotation = localRotationField * q;
			else
				rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }

		public Transform root
		{
			get
			{
				var t = this;
				while (t.parentField != null)
					t = t.parentField;
				return t;
			}
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == parentField)
				return;
			var go = gameObject;
			bool wasActive = go.activeInHierarchy;
			var pos = position;
			var rot = rotation;
			var scale = lossyScale;
			var scene = go.scene;
			if (parentField != null)
				parentField.children.Remove(this);
			parentField = parent;
			if (parent != null)
				parent.children.Add(this);
			else
				go.sceneField = scene;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var parentScale = parent == null ? Vector3.one : parent.lossyScale;
				localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
			}
			if (wasActive != go.activeInHierarchy)
				Engine.UpdateActivation(go);
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform next = null;
				foreach (var child in t.children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		List<Transform> Siblings()
		{
			if (parentField != null)
				return parentField.children;
			var roots = new List<Transform>();
			foreach (var go in gameObject.scene.GetRootGameObjects())
				roots.Add(go.transform);
			return roots;
		}

		public int GetSiblingIndex() { return Siblings().IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			// Root objects keep their order here, unlike Unity, which also reorders root objects
			// within their scene.
			if (parentField == null)
				return;
			parentField.children.Remove(this);
			parentField.children.Insert(Mathf.Clamp(index, 0, parentField.children.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public enum Space { World, Self }

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		/// <summary>
		/// Anchors are not modelled: the anchored position is just the local x and y, unlike Unity,
		/// where it is measured from the anchor reference point in the parent's rectangle.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// The upper right corner relative to the upper right anchor.
		public Vector2 offsetMax
		{
			get { return anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y)); }
			set
			{
				var offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += new Vector2(offset.x * pivot.x, offset.y * pivot.y);
			}
		}

		// The rectangle in local space; anchors are taken as together, so the size is sizeDelta.
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			var r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}

	public sealed class RectTransformUtility
	{
		// With no camera the rectangle is in screen space (an overlay canvas); else it is projected through the camera.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			var corners = new Vector3[4];
			rect.GetWorldCorners(corners);
			var min = new Vector2(float.MaxValue, float.MaxValue);
			var max = new Vector2(float.MinValue, float.MinValue);
			foreach (var corner in corners)
			{
				Vector2 p = cam == null ? corner : cam.WorldToScreenPoint(corner);
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
			return screenPoint.x >= min.x && screenPoint.x <= max.x && screenPoint.y >= min.y && screenPoint.y <= max.y;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
	}
}
