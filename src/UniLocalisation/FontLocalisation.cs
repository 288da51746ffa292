/*
 * Gives a TextMesh the font settings of the current language. The scene's FontLocalisationScheme
 * lists one LanguageFont per language, in the order of the Localisation's language definitions.
 * The settings always start from the TextMesh's initial parameters: the language's font replaces
 * the initial one when set, its character scale offset is added to the initial character size and
 * its font style and text case are applied. Without a scheme or an entry for the language, the
 * initial font and size are put back.
 */
using UnityEngine;

namespace UniLocalisation
{
	public static class FontLocalisation
	{
		public static void ApplyFontLocalisation(TextMesh textMesh, TextMeshFontParameters initialParameters)
		{
			textMesh.font = initialParameters.font;
			textMesh.characterSize = initialParameters.characterSize;

			FontLocalisationScheme scheme = Object.FindObjectOfType<FontLocalisationScheme>();
			int languageIndex = Localisation.CurrentLanguageIndex;
			if (scheme == null || scheme.fonts == null || languageIndex >= scheme.fonts.Count)
				return;

			LanguageFont languageFont = scheme.fonts[languageIndex];
			if (languageFont.font != null)
				textMesh.font = languageFont.font;
			textMesh.characterSize = initialParameters.characterSize + languageFont.characterScaleOffset;
			textMesh.fontStyle = languageFont.fontStyle;
			if (languageFont.textCase == selsavio.gkTextMeshCase.ETextCase.Upper)
				textMesh.text = textMesh.text.ToUpper();
			else if (languageFont.textCase == selsavio.gkTextMeshCase.ETextCase.Lower)
				textMesh.text = textMesh.text.ToLower();
		}
	}
}
