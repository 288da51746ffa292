using UnityEngine;
using selsavio;

namespace LorsaDex
{
	/// <summary>
	/// Wraps a momvement target with a left handed or right handed support
	/// which is predefined by its local position
	/// @requires it needs to be a child of its defining MazeDoor
	/// </summary>
	[AddComponentMenu("LorsaDex/MazeDoorEntranceTarget")]
	public class MazeDoorEntranceTarget : MonoBehaviour
	{
		/// <summary>
		/// The included cart beginning or ending position
		/// </summary>
		/// <param name="rightHanded">Cart direction : user perspective</param>
		/// <returns>Position</returns>
		public Vector3 GetPosition(bool rightHanded)
		{
			if (rightHanded)
			{
				return transform.position;
			}
			else
			{
				Vector3 localPosition = transform.localPosition;
				localPosition.x *= -1;
				if (transform.parent == null)
				{
					return localPosition;
				}
				return transform.parent.TransformPoint(localPosition);
			}
		}
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(transform.position, Vector3.one * 0.2f);
		}
	}
}
