/*
 * Base for components that pick one transform by a subclass rule and, in each LateUpdate, move
 * this object onto its world position and rotation. The pick is also drawn as a wire-sphere gizmo.
 * A null pick leaves the object where it is.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/TransformSelectorBase")]
	public abstract class TransformSelectorBase : MonoBehaviour
	{
		[Serializable]
		public class GizmosSkin
		{
			public Color		color = Color.white;
			public float		size = 0.1f;
		}
		
		public GizmosSkin		gizmosSkin = new GizmosSkin();

		public Transform	GetSelectedTransform()
		{
			return _GetSelectedTransform();
		}
		
		private void	LateUpdate()
		{
			Transform		selectedTransform = GetSelectedTransform();
			if (selectedTransform == null)
				return ;
			
			transform.position = selectedTransform.position;
			transform.rotation = selectedTransform.rotation;
		}
		private void	OnDrawGizmos()
		{
			Gizmos.color = gizmosSkin.color;
			
			Transform		selectedTransform = GetSelectedTransform();
			if (selectedTransform == null)
				return ;
			
			Gizmos.DrawWireSphere(selectedTransform.position, gizmosSkin.size);
		}

		protected abstract Transform	_GetSelectedTransform();

	}
}
