/*
 * Picks the transform with the smallest world x, skipping nulls; an empty or all-null list gives
 * null.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/LetterDistanceEvaluator_DistanceFromTransformToLeftMostTransform")]
	public class TransformSelector_LeftMost : TransformSelectorBase
	{
		public Transform[]		transforms		= new Transform[0];

		protected override Transform	_GetSelectedTransform()
		{
			Transform		selectedTransform = null;
			float			minX = float.PositiveInfinity;
			foreach (Transform t in transforms)
			{
				if (t == null)
					continue ;
				float x = t.position.x;
				// <= lets a later entry win ties, e.g. two entries at x = 1 give the second.
				if (x <= minX)
				{
					minX = x;
					selectedTransform = t;
				}
			}
			return selectedTransform;
		}
	}
}
