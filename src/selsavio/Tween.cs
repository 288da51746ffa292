/*
 * Enumerations for GUI layout orientation, 2D and 3D axes, line component formats, screen docking
 * positions, and the four move and scale tween transitions.
 */
using UnityEngine;


namespace selsavio
{
	public enum EGUILayoutOrientation
	{
		Previous,
		Horizontal,
		Vertical
	}

	public enum E2DSpaceAxis
	{
		X,
		Y,
	}

	public enum E3DSpaceAxis
	{
		X,
		Y,
		Z,
	}

	public enum ELineComponentFormat
	{
		None,
		Uniform,
		ByVertex,
	}

	public enum EScreenDocking
	{
		BottomLeft = 0,
		BottomRight,
		TopLeft,
		TopRight,
		Center,
	}

	public enum ETweenTransition {
		MoveBy,
		MoveTo,
		ScaleBy,
		ScaleTo,
	}
}
