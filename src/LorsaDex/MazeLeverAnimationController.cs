using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Guy's state component transmission to apply animations values.
	/// </summary>
	[AddComponentMenu("LorsaDex/MazeLeverAnimationController")]
	public class MazeLeverAnimationController : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// The state to define rotation.
		/// </summary>
		[SerializeField]
		public MazeLeverState state = null;
		/// <summary>
		/// The Animator that manages animation of its door's lever.
		/// </summary>
		[SerializeField]
		public Animator animator = null;
		#endregion
		#region Animation event
		/// <summary>
		/// Call back animation event called when a position change is done.
		/// </summary>
		public void PositionChangeEnd()
		{
			state.ValidatePosition();
		}
		#endregion
		#region MonoBehaviour
		private void OnEnable()
		{
			// Sync internal animation state with open state
			UpdateState();

			if (state.Position1)
			{
				animator.Play("position1");
			}
			else
			{
				animator.Play("position2");
			}
			animator.Update(0.0f);
		}
        private void Update()
        {
			UpdateState();
        }
        #endregion
		#region Internal use
        private void UpdateState()
        {
			animator.SetBool("position1", state.Position1InProgress);
        }
        #endregion
	}
}
