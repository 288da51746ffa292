/*
 * Base of the zones that tell a gkButton whether a screen point lies on it. Subclasses answer
 * _ContainsScreenPoint; the button asks through ContainsScreenPoint.
 */
using UnityEngine;

namespace selsavio
{
	public abstract class gkTouchZoneBase : MonoBehaviour
	{
		public bool ContainsScreenPoint(Vector2 screenPoint, Camera camera)
		{
			return _ContainsScreenPoint(screenPoint, camera);
		}

		protected abstract bool _ContainsScreenPoint(Vector2 screenPoint, Camera camera);
	}
}
