using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Edition component to preview the angles of the levers on the stage.
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/Edition_MazeLeverController")]
	public class Edition_MazeLeverController : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// The exposed state.
		/// </summary>
		[SerializeField]
		public MazeLeverState leverState = null;
		/// <summary>
		/// The transfrom to apply the rotation on.
		/// </summary>
		[Header("Rotation")]
		[SerializeField]
		public Transform leverRotationTransform = null;
		/// <summary>
		/// First angle.
		/// </summary>
		[SerializeField]
		public float position1Angle = -25.0f;
		/// <summary>
		/// Second angle.
		/// </summary>
		[SerializeField]
		public float position2Angle = 25.0f;
		#endregion
	}
}
