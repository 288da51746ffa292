// Stand-in for the third-party rate-box plug-in (PaperPlaneTools): not its code; plain behaviour for running the game's scripts here.
// Show records the prompt, with the texts of the scene's RateBoxPrefabScript, and prints it; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace PaperPlaneTools
{
	public class Alert
	{
		public Alert(string title, string message)
		{
			this.title = title;
			this.message = message;
		}

		public string title;
		public string message;
		public string postponeButton;
		public string rateButton;
	}

	public class RateBoxPrefabScript : MonoBehaviour
	{
		public string title;
		public string message;
		public string postponeButton;
		public string rateButton;
	}

	public class RateBox
	{
		static readonly RateBox instance = new RateBox();

		public static RateBox Instance { get { return instance; } }

		// Stand-in only: every prompt shown, in order.
		public List<Alert> Shown { get; } = new List<Alert>();

		public void Show()
		{
			RateBoxPrefabScript texts = Object.FindObjectOfType<RateBoxPrefabScript>();
			Alert alert = texts == null ? new Alert(null, null) : new Alert(texts.title, texts.message)
			{
				postponeButton = texts.postponeButton,
				rateButton = texts.rateButton
			};
			Shown.Add(alert);
			Debug.Log("RateBox: " + alert.title + " | " + alert.message + " [" + alert.postponeButton + "] [" + alert.rateButton + "]");
		}
	}
}
