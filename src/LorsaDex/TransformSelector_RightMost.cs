/*
 * Picks the transform with the largest world x, skipping nulls; an empty or all-null list gives
 * null.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/TransformSelector_RightMost")]
	[ExecuteInEditMode]
	public class TransformSelector_RightMost : TransformSelectorBase
	{
		public Transform[]		transforms		= new Transform[0];

		protected override Transform	_GetSelectedTransform()
		{
			Transform		selectedTransform = null;
			float			maxX = float.NegativeInfinity;
			foreach (Transform t in transforms)
			{
				if (t == null)
					continue ;

				float x = t.position.x;
				// >= lets a later entry win ties, e.g. two entries at x = 3 give the second.
				if (x >= maxX)
				{
					maxX = x;
					selectedTransform = t;
				}
			}
			return selectedTransform;
		}
	}
}
