/*
 * Holds a door's label text, which MazeDoorIndexCaption shows in the editor.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeDoorIndex")]
	public class MazeDoorIndex : MonoBehaviour
	{
		#region Exposed
		[SerializeField]
		public string index = "A";
		#endregion
	}
}
