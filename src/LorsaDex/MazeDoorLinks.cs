using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
    /// <summary>
    /// Managepossible doors that can be acceessed 
	/// from the one taken.
	/// Lets user going back.
    /// </summary>
	[AddComponentMenu("LorsaDex/MazeDoorLinks")]
    public class MazeDoorLinks : MonoBehaviour
    {
        #region Exposed
		/// <summary>
		/// When getting backt reset the changed lever to make the
		/// maze door correspond to the cart exit.
		/// Leave empty to not use.
		/// </summary>
        [SerializeField]
        public MazeLeverState leverStateToResetOnComeback = null;
		/// <summary>
		/// The linked doors.
		/// </summary>
        [SerializeField]
        public List<MazeDoor> linkedDoors = new List<MazeDoor>();
		#endregion
		#region Query
		public MazeDoor ComebackDoor
		{
			get
			{
				// Lever reset in 1 position by assigning it
				if (leverStateToResetOnComeback != null)
				{
					leverStateToResetOnComeback.ResetState();
				}

                // Find the opened door : linked doors only contains one
				foreach (MazeDoor linkedDoor in linkedDoors)
				{
                    if (linkedDoor.openState.open)
                    {
						return linkedDoor;
                    }
				}

				return null;
			}
		}
		#endregion
	}
}
