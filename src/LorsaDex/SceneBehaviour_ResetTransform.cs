/*
 * Records the parent and the local position, rotation and scale at the first scene start, and
 * restores them on later scene starts.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SceneBehaviour_ResetTransform")]
	public class SceneBehaviour_ResetTransform : SceneBehaviour
	{
		private Vector3		positionSave;
		private Quaternion	rotationSave;
		private Vector3		scaleSave;
		private Transform	parentSave;

		protected override void OnStartScene()
		{
			if (FirstSceneStart)
			{
				parentSave		= transform.parent;
				positionSave	= transform.localPosition;
				rotationSave	= transform.localRotation;
				scaleSave		= transform.localScale;
			}
			else
			{
				// The parent is restored first because the local values are relative to it, and
				// would land elsewhere under another parent.
				transform.parent		= parentSave;
				transform.localPosition		= positionSave;
				transform.localRotation		= rotationSave;
				transform.localScale		= scaleSave;
			}
		}
	}
}
