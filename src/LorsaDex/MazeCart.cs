/*
 * Gives other code a reference to the cart's main-entrance movement component.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/MazeCart")]
	public class MazeCart : MonoBehaviour
	{
		[SerializeField]
		public CartPassThroughMazeDoor_EnterMainEntrance enterMainEntrance = null;
	}
}
