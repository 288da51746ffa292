/*
 * Base for maze-aware components. NotifyMazeBegin forwards to OnMazeBegin, which does nothing here
 * and is meant for subclasses to override.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeBehaviour")]
	public class MazeBehaviour : MonoBehaviour
	{
        #region Query
        public void NotifyMazeBegin()
        {
            OnMazeBegin();
        }
        #endregion
        #region Virtual
        protected virtual void OnMazeBegin()
        {

        }
        #endregion
    }
}
