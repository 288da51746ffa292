/*
 * Publishes the most recently enabled light as ShadowLight.Instance. Shadow reads its Light type
 * and transform to project and scale shadows.
 */
using UnityEngine;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/ShadowLight")]
	public class ShadowLight : MonoBehaviour
	{
		// Unity
		
		void		Awake()
		{
			lightComponent = GetComponent<Light>();
		}
	
		void		OnEnable()
		{
			instance = this;	
		}
		void		OnDisable()
		{
			// Only clears if this copy is still registered, so disabling an older copy leaves the
			// newer one in place.
			if (instance == this)
				instance = null;
		}

		// Properties
		
		public Light		Light
		{
			get { return lightComponent; } 
		}
		public static ShadowLight		Instance
		{
			get { return instance; }
		}

		// States
		
		Light				lightComponent;
		
		static ShadowLight	instance;	
	}
}
