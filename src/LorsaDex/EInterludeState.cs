/*
 * Lists interlude states: None, LaunchStory, Opening and Interlude.
 */
using UniTween.Core;


namespace LorsaDex
{
	public enum EInterludeState
	{
		None,
		LaunchStory,
		Opening,
		Interlude,
	}
}
