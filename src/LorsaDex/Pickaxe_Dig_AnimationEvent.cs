using UnityEngine;
using selsavio;

namespace LorsaDex
{
	/// <summary>
	/// Component used by animation event to call Pickaxe_Dig.Dig() method.
	/// </summary>
	[AddComponentMenu("LorsaDex/Pickaxe_Dig_AnimationEvent")]
	public class Pickaxe_Dig_AnimationEvent : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// Reference to the component Pickaxe_Dig.
		/// </summary>
		[SerializeField]
		public Pickaxe_Dig dig = null;
		#endregion
		#region Internal use
		/// <summary>
		/// This method will be called by the animation event.
		/// It redirects the call to the Pickaxe_Dig component.
		/// </summary>
		public void Dig()
		{
			dig.Dig();
		}
		#endregion
	}
}
