using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Component to move a grid regarding a door's open state.
	/// </summary>
	[AddComponentMenu("LorsaDex/MazeDoorGridController")]
	public class MazeDoorGridController : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// The open state.
		/// When true, the doors opens.
		/// </summary>
		[SerializeField]
		public MazeDoorOpenState openState = null;
		/// <summary>
		/// The Animator that manages animation of its door grid.
		/// </summary>
		[Header("Animation state to use:\nOpen\nClose")]
		[SerializeField]
		public Animator gridAnimator = null;
		#endregion
		#region MonoBehaviour
		private void OnEnable()
		{
			// Sync internal animation state with open state
			UpdateState();

			if (openState.open)
			{
				gridAnimator.Play("Open");
			}
			else
			{
				gridAnimator.Play("Close");
			}
			gridAnimator.Update(0.0f);
		}
        private void Update()
        {
			UpdateState();
        }
        #endregion
		#region Internal use
        private void UpdateState()
        {
			gridAnimator.SetBool("open", openState.open);
        }
        #endregion
	}
}
