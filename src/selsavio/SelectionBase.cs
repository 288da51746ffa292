/*
 * Makes editor scene clicks select this object rather than its children.
 */
using UnityEngine;

namespace selsavio
{
	[SelectionBase]
	public class SelectionBase : MonoBehaviour {}
}
