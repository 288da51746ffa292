/*
 * A maze door plus the targets that the cart pass-through components read. entranceZone decides
 * whether a released cart is near the door. The depth, scale, end and deceleration targets are
 * read through GetPosition for either direction. step is exposed read-only.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeDoor")]
	public class MazeDoor : MazeDoorBase
	{
		#region Exposed
		[SerializeField]
		public MazeDoorLinks mazeDoorLinks = null;
		[SerializeField]
		public MazeDoorEntranceZone entranceZone = null;
		[SerializeField]
		public MazeDoorEntranceTarget depthBegin = null;
		[SerializeField]
		public MazeDoorEntranceTarget depthEnd = null;
		[SerializeField]
		public MazeDoorEntranceTarget movementEnd = null;
		[SerializeField]
		public MazeDoorEntranceTarget scaleFactorStart = null;
        [SerializeField]
        public MazeDoorEntranceTarget movementBeginDeccelerate = null;
		[SerializeField]
		public int step = 0;
		#endregion
		#region Lua
		public int Step
		{
			get
			{
				return step;
			}
		}
		#endregion
	}
}
