using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Connects the open/close state of doors from the lever's position.
	/// This is a final script : no external resources have to be assigned.
	/// </summary>
	[AddComponentMenu("LorsaDex/MazeLever_DoorController")]
	public class MazeLever_DoorController : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// The lever state to look for.
		/// </summary>
		[SerializeField]
		public MazeLeverState mazeLeverState = null;
		/// <summary>
		/// Doors to open in position1.
		/// </summary>
		[SerializeField]
		public List<MazeDoorBase> openInPosition1 = new List<MazeDoorBase>();
		/// <summary>
		/// Doors to open in position2.
		/// </summary>
		[SerializeField]
		public List<MazeDoorBase> openInPosition2 = new List<MazeDoorBase>();
		#endregion
		#region MonoBehaviour
		/// <summary>
		/// The change is done every frame after Update calls.
		/// </summary>
		private void LateUpdate()
		{
			bool position1 = mazeLeverState.Position1;
			foreach (MazeDoorBase mazeDoor in this.openInPosition1)
			{
				mazeDoor.openState.open = position1;
			}
			foreach (MazeDoorBase mazeDoor in this.openInPosition2)
			{
				mazeDoor.openState.open = !position1;
			}
		}
		#endregion
		#region Subscription
		/// <summary>
		/// Subscribe with an event.
		/// </summary>
		private void Awake()
		{
			// Main event for lever changes
			mazeLeverState.onResetLeverState += OnResetLeverState;
		}
		/// <summary>
		/// Clean subscription.
		/// </summary>
		private void OnDestroy()
		{
			mazeLeverState.onResetLeverState -= OnResetLeverState;
		}
		/// <summary>
		/// Main event for lever changes.
		/// </summary>
		private void OnResetLeverState()
		{
			// Similar to the LateUpdate() method
			bool position1 = mazeLeverState.Position1;
			foreach (MazeDoorBase mazeDoor in this.openInPosition1)
			{
				mazeDoor.openState.open = position1;
			}
			foreach (MazeDoorBase mazeDoor in this.openInPosition2)
			{
				mazeDoor.openState.open = !position1;
			}
		}
		#endregion
	}
}
