/*
 * Text case choices for a TextMesh's text.
 */
namespace selsavio
{
	public static class gkTextMeshCase
	{
		// [Types]
		public enum ETextCase
		{
			None,
			Upper,
			Lower
		}
	}
}
