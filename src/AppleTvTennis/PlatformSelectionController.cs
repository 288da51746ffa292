/*
 * Each frame picks the platform from the screen's shape, unless forcePlatformInBuild pins it, and
 * pushes it into the PlatformManager, so resizing the editor view switches the layout live.
 */
using UnityEngine;

namespace AppleTvTennis
{
	[ExecuteInEditMode]
	[AddComponentMenu("AppleTvTennis/" + "PlatformSelectionController")]
	public class PlatformSelectionController : MonoBehaviour
	{
		public bool forcePlatformInBuild;
		public bool debug_forcePlatformInBuild;
		public EPlatform platform;

		EPlatform PlatformToSelect
		{
			get
			{
				if (forcePlatformInBuild)
				{
					return platform;
				}
				// A portrait screen at 3:4 or narrower counts as Mobile: 1080×1920 (1080 ≤ 1440)
				// and exactly 1536×2048 give Mobile, while 2048×1536 gives Tablet.
				if (Screen.width <= 0.75f * Screen.height)
				{
					return EPlatform.Mobile;
				}
				return EPlatform.Tablet;
			}
		}

		void OnEnable()
		{
			UpdateSelection();
		}

		void Update()
		{
			UpdateSelection();
		}

		void UpdateSelection()
		{
			// s'il y a pas de platform manager on soccupe pas
			if (PlatformManager.Instance == null)
			{
				return;
			}
			// Pour avoir la plateform a jour si c'est changé via l'editeur
			PlatformManager.Instance.Platform = PlatformToSelect;
		}
	}
}
