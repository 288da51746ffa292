/*
 * Lists the target platforms: Mobile is 0, followed by AppleTv and Tablet.
 */
using UnityEngine;
using UnityEngine.UI;
using selsavio;
using PaperPlaneTools;


namespace AppleTvTennis
{
	public enum EPlatform
	{
		Mobile = 0,
		AppleTv,
		Tablet
	}
}
