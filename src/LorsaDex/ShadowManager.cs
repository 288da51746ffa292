/*
 * Scene-wide singleton holding the shadow tuning values that Shadow reads. Without a manager,
 * Shadow skips the z offset and uses a 0.1 threshold.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ShadowManager")]
	[ExecuteInEditMode]
	public class ShadowManager : MonoBehaviour
	{
		static ShadowManager	instance;
		
		// Properties
		
		public static ShadowManager		Instance
		{
			get { return instance; }
		}
		
		// Construction
		
		void		Awake()
		{
			if (instance == null)
				instance = this;
			else
			{
				Debug.LogWarning ("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return ;
			}
		}	
		void		OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
		
		// Parameters
		
		public float		zOffset = 0.25f;
		/// <summary>
		/// Shadow alpha rises linearly from 0 to 1 as light strength times sprite alpha goes from 0
		/// to this value; e.g. 0.05 with 0.1 gives alpha 0.5.
		/// </summary>
		public float		alphaFadeTreshold = 0.1f;
	}
}
