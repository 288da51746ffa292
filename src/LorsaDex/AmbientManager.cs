/*
 * Singleton that computes the scene's ambient intensity as a serialized base value times the
 * product of every registered AmbientIntensityScale multiplier. Scales add and remove themselves
 * through Register and Unregister, and AmbientOverride reads AmbientIntensity to set
 * RenderSettings. The first instance to Awake becomes Instance, and later ones destroy their
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AmbientManager")]
	[ExecuteInEditMode]
	public class AmbientManager : MonoBehaviour
	{
		private static AmbientManager instance = null;

		[SerializeField]
		private float ambientIntensity = 0.2f;
		private List<AmbientIntensityScale> ambientIntensityScaleControllers = new List<AmbientIntensityScale>();

		public float AmbientIntensity
		{
			get
			{
				return ambientIntensity * AmbientIntensityScale;
			}
		}

		private float AmbientIntensityScale
		{
			get
			{
				// Starts at 1 so an empty list leaves the base unchanged. For example, scales 0.5
				// and 2 multiply to 1, so a base of 0.2 stays 0.2.
				float ambientIntensityScaleCurrent = 1;

				foreach (var ambientIntensityScaleController in ambientIntensityScaleControllers)
				{
					ambientIntensityScaleCurrent *= ambientIntensityScaleController.intensityScale;
				}

				return ambientIntensityScaleCurrent;
			}
		}

		public static AmbientManager Instance
		{
			get
			{
				return instance;
			}
		}

		public void Register(AmbientIntensityScale ambientIntensityScale)
		{
			ambientIntensityScaleControllers.Add(ambientIntensityScale);
		}

		public void Unregister(AmbientIntensityScale ambientIntensityScale)
		{
			ambientIntensityScaleControllers.Remove(ambientIntensityScale);
		}

		private void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}
		}

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
	}
}
