using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeDoorEntranceZone")]
	public class MazeDoorEntranceZone : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// Sphere around the linked door from which the movement can start
		/// </summary>
		[SerializeField]
		public float size = 0.0f;
		#endregion
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, size);
		}
	}
}
