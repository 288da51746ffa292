/*
 * Shows or hides a list of objects from a door's open state. It re-evaluates on Awake and on every
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Maze door component.
	/// </summary>
	[AddComponentMenu("LorsaDex/MazeDoorOpenState_Activator")]
	public class MazeDoorOpenState_Activator : MonoBehaviour
	{
		#region Exposed
		public MazeDoorOpenState openState = null;
		public List<GameObject> gameObjectsToActivate = null;
		public bool activateOnOpen = false;
		#endregion
		#region MonoBehaviour
		private void Awake()
		{
			UpdateState();
		}
		private void Update()
		{
			UpdateState();
		}
		#endregion
		#region Internal use
		private void UpdateState()
		{
			// Equal to activateOnOpen == openState.open. Example: activateOnOpen false with the
			// door closed gives true, so the objects show while the door is shut.
			bool activate = (activateOnOpen && openState.open) || (!activateOnOpen && !openState.open);
            foreach (GameObject gameObjectToActivate in gameObjectsToActivate)
            {
                gameObjectToActivate.SetActive(activate);
            }
        }
        #endregion
    }
}
