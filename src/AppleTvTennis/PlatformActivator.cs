/*
 * Every frame, in the editor as well, shows activationRoot only when the PlatformManager's current
 * platform is in supportedPlatforms.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AppleTvTennis
{
	[ExecuteInEditMode]
	[AddComponentMenu("AppleTvTennis/" + "PlatformActivator")]
	public class PlatformActivator : MonoBehaviour
	{
		public List<EPlatform> supportedPlatforms;
		public GameObject activationRoot;
		
		void OnEnable()
		{
			UpdateActivation();
		}
		
		void Update()
		{
			UpdateActivation();
		}
		
		void UpdateActivation()
		{
			// s'il y a pas de platform manager on soccupe pas
			if (PlatformManager.Instance == null)
				return;
			
			
			// Toggling its own object would disable this component's Update, leaving it unable to
			// switch the object back on.
			if (activationRoot == null || activationRoot == gameObject)
			{
				return; // Dont allow auto-toggle
			}
			
			bool canBeActive = supportedPlatforms.Contains(PlatformManager.Instance.Platform);
			activationRoot.SetActive(canBeActive);

		}
	}
}
