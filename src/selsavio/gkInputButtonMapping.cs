/*
 * Base of the input mappings: a source that answers whether its button went down this frame and
 * whether it is held.
 */
using UnityEngine;

namespace selsavio
{
	public abstract class gkInputButtonMapping : MonoBehaviour
	{
		public abstract bool GetButtonDown();

		public abstract bool GetButton();
	}
}
