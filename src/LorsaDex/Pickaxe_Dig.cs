using UnityEngine;
using selsavio;

namespace LorsaDex
{
	/// <summary>
	/// Component that controls the dig by the pickaxe.
	/// </summary>
	[AddComponentMenu("LorsaDex/Pickaxe_Dig")]
	public class Pickaxe_Dig : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// The pickaxe transform.
		/// </summary>
		[SerializeField]
		public Transform pick = null;
		/// <summary>
		/// The transform reference for the FX position.
		/// </summary>
		[SerializeField]
		public Transform pickFxPosition = null;
		/// <summary>
		/// The digging wall.
		/// </summary>
		[SerializeField]
		public DiggingWall diggingWall = null;
		/// <summary>
		/// The fx to instantiate on dig.
		/// </summary>
		[SerializeField]
		public GameObject fx = null;
		/// <summary>
		/// The animator to make the pickaxe shake.
		/// </summary>
		[SerializeField]
		public Animator shakeAnimator = null;
		/// <summary>
		/// The step reference where the digging will stop.
		/// </summary>
		[SerializeField]
		public int digStepEnd = 10;
		#endregion

		#region Dig
		/// <summary>
		/// Execute the dig process.
		/// </summary>
		public void Dig()
		{
			if (StepController.Instance.Step >= digStepEnd)
			{
				return;
			}
			Vector2 hit = new Vector2(pick.transform.position.x, pick.transform.position.y);
			if (!diggingWall.CheckHit(hit))
			{
				return;
			}
			// Fx
			Instantiate(fx, pickFxPosition.transform.position, fx.transform.localRotation);
			// Visual pickaxe shake
			shakeAnimator.SetTrigger("Shake");
			// Next step
			StepController.Instance.NextStep();
		}
		#endregion
	}
}
