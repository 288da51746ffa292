/*
 * Sets a chapter label from the entry's position among its siblings, every frame and in edit mode
 * too. Position 0 shows the localised introduction title, and position N shows the chapter word
 * followed by N.
 */
using UnityEngine;
using UnityEngine.UI;
using UniLocalisation;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/BookChapterTitle")]
	public class BookChapterTitle : MonoBehaviour
	{
		public Transform bookChapterItem;
		public Text textComponent;

		void Update ()
		{
			string text;
			int index = bookChapterItem.GetSiblingIndex();
			if (index == 0)
			{
				text = Localisation.GetString("MainMenu_Introduction");
			}
			else
			{
				text = Localisation.GetString("MainMenu_Chapter") + " " + index;
			}
			textComponent.text = text;
		}
	}

}
