/*
 * Picks the first transform, in array order, that none of the listed other selectors currently
 * picks, so several selectors can share a pool without choosing the same one. Example: transforms
 * A, B, C with another selector picking A gives B; the result is null when all are taken or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/TransformSelector_FirstThatNotSelectedByOtherSelectors")]
	public class TransformSelector_FirstThatNotSelectedByOtherSelectors : TransformSelectorBase
	{
		public Transform[]				transforms			= new Transform[0];
		public TransformSelectorBase[]	otherSelectors		= new TransformSelectorBase[0];

		protected override Transform	_GetSelectedTransform()
		{
			HashSet<Transform>	alreadySelectedTransform = new HashSet<Transform>();
			foreach (TransformSelectorBase	otherSelector in otherSelectors)
			{
				if (otherSelector == null)
					continue ;
				alreadySelectedTransform.Add(otherSelector.GetSelectedTransform());
			}
			
			foreach (Transform thisTransform in transforms)
			{
				if (thisTransform == null || alreadySelectedTransform.Contains(thisTransform))
					continue ;
				return thisTransform;
			}
			
			return null;
		}
	}
}
