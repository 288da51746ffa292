/*
 * Contributes a multiplier to AmbientManager's ambient intensity by registering with its singleton
 * while enabled and unregistering when disabled. When no manager exists at enable time,
 * registration is retried once in Start.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AmbientIntensityScale")]
	[ExecuteInEditMode]
	public class AmbientIntensityScale : MonoBehaviour
	{
		bool registerOnStart = false;
		public float intensityScale = 1f;

		private void OnEnable()
		{
			if (AmbientManager.Instance != null)
			{
				AmbientManager.Instance.Register(this);
			}
			else
			{
				registerOnStart = true;
			}
		}

		private void OnDisable()
		{
			// Cleared so that a component disabled before Start never registers.
			registerOnStart = false;

			if (AmbientManager.Instance != null)
			{
				AmbientManager.Instance.Unregister(this);
			}
		}

		private void Start()
		{
			if (registerOnStart && AmbientManager.Instance != null)
			{
				AmbientManager.Instance.Register(this);
				registerOnStart = false;
			}
		}
	}
}
