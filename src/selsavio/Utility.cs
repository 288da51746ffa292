/*
 * Enumerations for mesh creation axes, triangle and polygon kinds, screen-relative size units, and
 * which screen dimension a scalar follows.
 */
using selsavio;
using UnityEngine;

namespace selsavio
{
	public enum EMeshCreationAxis
	{
		Up,
		Down,
		Forward,
		Back,
		Right,
		Left
	}

	public enum ETriangleType
	{
		Isoceles,
		Equilateral
	}

	public enum EPolygonPrimitive
	{
		Square,
	}

	public enum EScreenScalarUnit
	{
		Pixel,
		ScreenPercent,
		ScreenHeightPercent,
		ScreenWidthPercent,
		ScreenMaxDimensionPercent,
		ScreenMinDimensionPercent,
	}

	public enum EScreenScalarUseOrientation
	{
		Height,
		Width
	}
}
