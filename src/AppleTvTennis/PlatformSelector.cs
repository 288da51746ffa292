/*
 * Each frame, when the current platform is in supportedPlatforms, sets the ActivationSelector's
 * SelectedIndex to indexToSelect. Otherwise it leaves the selection untouched, so several
 * selectors on one ActivationSelector can each claim an index for their own platforms.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AppleTvTennis
{
	[ExecuteInEditMode]
	[AddComponentMenu("AppleTvTennis/" + "PlatformSelector")]
	public class PlatformSelector : MonoBehaviour
	{
		public List<EPlatform> supportedPlatforms;
		public selsavio.ActivationSelector activationSelector;
		public int indexToSelect;
		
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
			
			
			if (activationSelector == null)
			{
				return;
			}
			
			bool canBeActive = supportedPlatforms.Contains(PlatformManager.Instance.Platform);
			if (canBeActive)
				activationSelector.SelectedIndex = indexToSelect;


		}
	}
}
