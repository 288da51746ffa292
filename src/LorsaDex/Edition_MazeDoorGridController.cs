using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Edition component to preview the open/close state on the stage.
	/// DO NOT USE : legacy component.
	/// Use MazeDoorGridController to have nice animations.
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/Edition_MazeDoorGridController")]
	public class Edition_MazeDoorGridController : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// The open state.
		/// </summary>
		[SerializeField]
		public MazeDoorOpenState openState = null;
		/// <summary>
		/// The grid to move.
		/// </summary>
		[Header("Move")]
		[SerializeField]
		public Transform gridTransform = null;
		/// <summary>
		/// The local position in open mode.
		/// </summary>
		[SerializeField]
		public Vector3 openLocalPosition = Vector3.zero;
		/// <summary>
		/// The local position in close mode.
		/// </summary>
		[SerializeField]
		public Vector3 closeLocalPosition = Vector3.zero;
		#endregion
	}
}
