using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// The state of a lever : position1 or position2.
	/// When selecting a position, ActiveInProgress will return true until
	/// the animation reach its final position. During this phase the visible
	/// starte of the lever is going to switch.
	/// You can also share a state using master.
	/// </summary>
	[AddComponentMenu("LorsaDex/MazeLeverState")]
	public class MazeLeverState : MonoBehaviour
	{
		#region Event
		/// <summary>
		/// Call back event when the state is reset.
		/// </summary>
		public System.Action onResetLeverState = null;
		#endregion
		#region Exposed
		/// <summary>
		/// The state for the first position : if false then the second one is selected.
		/// No effect when a master is assigned.
		/// </summary>
		[SerializeField]
		private bool position1 = true;
		/// <summary>
		/// Use another state as a main state so late end update
		/// can rely on its position1 on change.
		/// </summary>
		[SerializeField]
		public MazeLeverState master = null;
		#endregion
		#region InternalState
		/// <summary>
		/// True if the animation is in progress.
		/// </summary>
		private bool waitForValidation = false;
		/// <summary>
		/// The state  for the first position during an animation : if false then the 
		/// second one is selected.
		/// No effect when a master is assigned.
		/// </summary>
		private bool position1InProgress = false;
		/// <summary>
		/// Store the initial position to allow reset.
		/// </summary>
		private bool initialPosition1 = false;
		#endregion
		#region Getter & Setter
		public bool Position1
		{
			get
			{
				if (master != null)
				{
					return master.Position1;
				}
				return position1;
			}
			set
			{
				if (master != null)
				{
					master.Position1 = value;
					return;
				}
				waitForValidation = true;
				position1InProgress = value;
			}
		}
		/// <summary>
		/// Return the position of the lever.
		/// </summary>
		public bool Position1InProgress
		{
			get
			{
				if (master != null)
				{
					return master.Position1InProgress;
				}
				if (waitForValidation)
				{
					return position1InProgress;
				}
				return position1;
			} 
		}
		#endregion
		/// <summary>
		/// Restore the initial position.
		/// </summary>
		public void ResetState()
		{
			if (master != null)
			{
				master.ResetState();
			}
			position1 = initialPosition1;
			position1InProgress = initialPosition1;
			waitForValidation = false;
			if (onResetLeverState != null)
			{
				onResetLeverState();
			}
		}
		/// <summary>
		/// The position is set to the inrogress position.
		/// </summary>
		public void ValidatePosition()
		{
			if (master != null)
			{
				master.ValidatePosition();
				return;
			}
			waitForValidation = false;
			position1 = position1InProgress;
		}
		#region MonoBehaviour
		private void Awake()
		{
			initialPosition1 = position1;
		}
		#endregion
	}
}
