/*
 * Base shared by maze doors. Its open state is set by lever controllers.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeDoorBase")]
	public class MazeDoorBase : MonoBehaviour
	{
		#region Exposed
		[SerializeField]
		public MazeDoorOpenState openState = null;
		#endregion
	}
}
