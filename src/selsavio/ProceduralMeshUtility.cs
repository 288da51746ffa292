/*
 * Helpers for filling procedural mesh arrays.
 */
namespace selsavio
{
	public static class ProceduralMeshUtility
	{
		// [Methods]
		// Writes the quad a, b, c, d (in order around its edge) as the triangles a, b, c and a, c, d,
		// each index shifted by offset, at the cursor, and moves the cursor past them.
		public static void AddQuad(int[] triangles, ref int cursor, int a, int b, int c, int d, int offset)
		{
			triangles[cursor++] = a + offset;
			triangles[cursor++] = b + offset;
			triangles[cursor++] = c + offset;
			triangles[cursor++] = a + offset;
			triangles[cursor++] = c + offset;
			triangles[cursor++] = d + offset;
		}
	}
}
