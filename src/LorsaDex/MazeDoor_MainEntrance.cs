using UnityEngine;
using selsavio;

namespace LorsaDex
{
    /// <summary>
    /// Lets the cart showing up at the left of the screen.
    /// </summary>
	[AddComponentMenu("LorsaDex/MazeDoor_MainEntrance")]
	public class MazeDoor_MainEntrance : MazeDoorBase
	{
		#region Exposed
		[SerializeField]
		public MazeDoorEntranceTarget movementStart = null;
        [SerializeField]
        public MazeDoorEntranceTarget movementBeginDeccelerate = null;
		#endregion
	}
}
