/*
 * Stores three key bindings: chapter end, next step and game reload.
 */
using UnityEngine;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/Edition_NavigationShortcuts")]
	public class Edition_NavigationShortcuts : MonoBehaviour
	{
		public KeyCode chapterEnd;
		public KeyCode nextStep;
		public KeyCode reloadGame;
	}
}
