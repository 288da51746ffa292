/*
 * Single scene-wide registry of maze doors.
 */
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeDoorManager")]
	public class MazeDoorManager : MonoBehaviour
	{
		#region Exposed
		#endregion
		#region Internal use
		private MazeDoor[] mazeDoors = null;
		#endregion
		#region Query
		/// <summary>
		/// Builds a new list on each read and keeps only the doors that are active and enabled at
		/// that moment. Reading it requires Awake to have run.
		/// </summary>
		public List<MazeDoor> Doors
		{
			get
			{
				List<MazeDoor> doors = new List<MazeDoor>();
				foreach (MazeDoor mazeDoor in mazeDoors)
				{
					if (mazeDoor.isActiveAndEnabled)
					{
						doors.Add(mazeDoor);
					}
				}
				return doors;
			}
		} 
		#endregion
		#region Singleton
		private static MazeDoorManager instance;
        public static MazeDoorManager Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion
        #region MonoBehaviour
        /// <summary>
        /// The first instance wins. Any later one logs a warning and destroys its whole GameObject.
        /// </summary>
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("A singleton can only be instantiated once!");
                Destroy(gameObject);
                return;
            }
			// Requires MazeManager.Instance to be set already. Passing true also collects inactive
			// doors, so the Doors getter can filter them each time it is read.
			mazeDoors = MazeManager.Instance.mazeSceneRoot.GetComponentsInChildren<MazeDoor>(true);
        }
        void OnDestroy()
        {
            // Destroying a duplicate also calls OnDestroy. This check keeps that from clearing the
            // real instance.
            if (instance == this)
            {
                instance = null;
            }
        }
        #endregion
    }
}
