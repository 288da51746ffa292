/*
 * Shows a localised string in the UI Text beside it, set each time the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UniLocalisation
{
	[AddComponentMenu("UniLocalisation/LocalisedUIText")]
	[RequireComponent(typeof(Text))]
	public class LocalisedUIText : MonoBehaviour
	{
		public LocalisedString localisedText = new LocalisedString();

		void OnEnable()
		{
			GetComponent<Text>().text = localisedText.Value;
		}
	}
}
