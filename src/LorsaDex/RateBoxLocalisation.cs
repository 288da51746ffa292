/*
 * Fills the rate box's title, message and two button labels from localised strings on Awake. It
 * uses the keys RateBox_Title, RateBox_Message, RateBox_PostponeButton and RateBox_RateButton.
 */
using UnityEngine;
using UniLocalisation;
using PaperPlaneTools;


namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/RateBoxLocalisation")]
	public class RateBoxLocalisation : MonoBehaviour
	{
		public PaperPlaneTools.RateBoxPrefabScript rateBox;

		void Awake()
		{
			rateBox.title = Localisation.GetString("RateBox_Title");
			rateBox.message = Localisation.GetString("RateBox_Message");
			rateBox.postponeButton = Localisation.GetString("RateBox_PostponeButton");
			rateBox.rateButton = Localisation.GetString("RateBox_RateButton");
		}
	}
}
