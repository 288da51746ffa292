/*
 * Holds serializable font settings per language. TextMeshFontParameters snapshots a TextMesh's
 * font and character size. A FontLocalisationScheme component keeps a list of LanguageFont
 * entries, each with a font, a character scale offset, a text case and a font style.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UniLocalisation
{

	[System.Serializable]
	public class TextMeshFontParameters
	{
		public Font font = null;
		public float characterSize = 0f;

		/// <summary>
		/// Overwrites both fields with the TextMesh's current values, so a null TextMesh throws a
		/// NullReferenceException.
		/// </summary>
		public void	CopyFrom( TextMesh a_rTextMesh )
		{
			font = a_rTextMesh.font;
			characterSize = a_rTextMesh.characterSize;
		}
	}

	[System.Serializable]
	public class LanguageFont
	{
		public Font 						font = null;

		public float 						characterScaleOffset = 0f;
		public selsavio.gkTextMeshCase.ETextCase	textCase;
		public FontStyle					fontStyle = FontStyle.Normal;
	}


	[AddComponentMenu("UniLocalisation/Localisation/FontLocalisationScheme")]
	public class FontLocalisationScheme : MonoBehaviour
	{

		public List<LanguageFont> fonts = null;
	}

}
