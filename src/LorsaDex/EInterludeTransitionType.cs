/*
 * Lists the two interlude transition types, Transition and Launch.
 */
using LorsaDex;


namespace LorsaDex
{
	public enum EInterludeTransitionType
	{
		Transition,
		Launch,
	}
}
