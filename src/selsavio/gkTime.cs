/*
 * The game's pause flag, read by the components that stop their per-frame work while paused.
 * Nothing in the game pauses it yet, so it stays false.
 */
namespace selsavio
{
	public static class gkTime
	{
		// [Properties]
		public static bool Paused { get; private set; }
	}
}
