using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Represents the open state of a door.
	/// </summary>
	[AddComponentMenu("LorsaDex/MazeDoorOpenState")]
	public class MazeDoorOpenState : MonoBehaviour
	{
		#region Exposed here to be visible in Inspector
		/// <summary>
		/// Is the door open ?
		/// </summary>
		[SerializeField]
		public bool open = true;
		#endregion
	}
}
