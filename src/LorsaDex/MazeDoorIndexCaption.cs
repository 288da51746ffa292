/*
 * Copies the door index into a TextMesh every editor update.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/MazeDoorIndexCaption")]
	public class MazeDoorIndexCaption : MonoBehaviour
	{
		#region Exposed
		[SerializeField]
		public MazeDoorIndex mazeDoorIndex = null;
		[SerializeField]
		public TextMesh textMesh = null;
		#endregion
		#region MonoBehaviour
		private void Update()
		{
			// Does nothing in play mode, so changes made to index at runtime are not shown.
			if (Application.isPlaying)
			{
				return;
			}
			if (textMesh == null)
			{
				return;
			}
			if (mazeDoorIndex == null)
			{
				return;
			}
			textMesh.text = mazeDoorIndex.index;
		}
		#endregion
	}
}
