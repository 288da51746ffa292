/*
 * Lists interlude states: None, LaunchStory, Opening and Interlude.
 */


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
