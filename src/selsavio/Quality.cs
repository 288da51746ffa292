/*
 * Device quality settings: LowEnd lowers the target framerate, VeryLowEnd halves particle emission.
 * Both are off unless set.
 */
namespace selsavio
{
	public static class Quality
	{
		// [Members]
		public static bool LowEnd = false;
		public static bool VeryLowEnd = false;
	}
}
