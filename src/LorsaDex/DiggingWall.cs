using UnityEngine;
using selsavio;

namespace LorsaDex
{
	/// <summary>
	/// Contains a 2d collider that represents a digging wall.
	/// Also contain the method to check if a pickaxe has hit the wall.
	/// </summary>
	[AddComponentMenu("LorsaDex/DiggingWall")]
	public class DiggingWall : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// The 2d collider that represents the wall.
		/// </summary>
		[SerializeField]
		public PolygonCollider2D wallCollider = null;
		#endregion

		#region Query
		/// <summary>
		/// Return true if the wall has been hit by a pickaxe.
		/// Hit is the pickaxe's position.
		/// </summary>
		public bool CheckHit(Vector2 hit)
		{
			return wallCollider.OverlapPoint(hit);
		}
		#endregion
	}
}
