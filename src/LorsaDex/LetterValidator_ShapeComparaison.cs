/*
 * Judges a letter's placement by whether the container shape contains the containee shape, and
 * measures distance as the gap between their centers.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/LetterValidator_ShapeComparaison")]
	public class LetterValidator_ShapeComparaison : LetterValidatorBase
	{
		public selsavio.gkShapeBase			containee;
		public selsavio.gkShapeBase			container;


		protected override bool				_IsLetterEmplacementValid(Letter letter, LetterCluster letterCluster)
		{
			// When the container is inactive or disabled, it is detached from its parent for the
			// Contains check and reattached to the same parent afterwards.
			if (container.isActiveAndEnabled == false)
			{
				var oldParent		= container.transform.parent;
				
				container.transform.parent	= null;
				var containResult			= container.Contains(containee);
				container.transform.parent	= oldParent;
				return containResult;
			}
			return container.Contains(containee);
		}

		protected override float			_ComputeDistanceFromValidPosition(Letter letter, LetterCluster letterCluster)
		{
			return Vector2.Distance(container.Center, containee.Center);
		}
	}
}
