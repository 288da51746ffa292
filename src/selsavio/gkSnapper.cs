/*
 * Enumerations for snap types (clamping to min or max bounds, or snapping to a range end) and for
 * snap modes.
 */
using UnityEngine;

namespace selsavio
{
	public enum gkESnapType
	{
		None,
		ClampByMinBounds,
		ClampByMaxBounds,
		SnapRangeMax,
		SnapRangeMin,
	}
	public enum gkESnapMode
	{
		BiDirectionnal,
		IfAbsInferior,
	}
}
