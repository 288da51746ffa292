/*
 * Matrix helpers.
 */
using UnityEngine;

namespace selsavio
{
	public static class gkMatrixUtility
	{
		// [Methods]
		// The matrix whose columns are the given axes: it maps (1, 0, 0) to x, (0, 1, 0) to y and
		// (0, 0, 1) to z, with no translation.
		public static Matrix4x4 CreateTransformMatrix(Vector3 x, Vector3 y, Vector3 z)
		{
			Matrix4x4 matrix = Matrix4x4.identity;
			matrix.SetColumn(0, new Vector4(x.x, x.y, x.z, 0f));
			matrix.SetColumn(1, new Vector4(y.x, y.y, y.z, 0f));
			matrix.SetColumn(2, new Vector4(z.x, z.y, z.z, 0f));
			return matrix;
		}
	}
}
