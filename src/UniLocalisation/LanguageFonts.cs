/*
 * Serializable per-language record that pairs a language code with a font localisation scheme, and
 * Fonts reads that scheme's font list directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace UniLocalisation
{
	/// <summary>
	/// Contains information about which fonts are supported within this language
	/// </summary>
	[Serializable]
	public class LanguageFonts
	{
		public string languageCode;

		public FontLocalisationScheme fontLocalisationScheme;

        public List<LanguageFont> Fonts { get { return fontLocalisationScheme.fonts; } }
	}
}
