/*
 * Base for components that expose the fade controller's alpha getter and setter.
 */
using UnityEngine;

namespace LorsaDex
{
	public abstract class FadeControllerComponent : MonoBehaviour, IFadeController
	{
		public abstract float GetAlpha();
		public abstract void SetAlpha(float value);
	}
}
