/*
 * The maze's main exit. It adds a cart start target and a deceleration target to the inherited
 * open state.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeDoor_MainExit")]
	public class MazeDoor_MainExit : MazeDoorBase
	{
		#region Exposed
        [SerializeField]
        public MazeDoorEntranceTarget movementStart = null;
        [SerializeField]
        public MazeDoorEntranceTarget movementBeginDeccelerate = null;
		#endregion
	}
}
