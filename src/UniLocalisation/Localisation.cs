/*
 * Gives the text of a localisation ID in the player's language. The language is the definition
 * matching Application.systemLanguage, or the first one (English) when none matches or when its
 * strings file is missing. Its strings
 * come from the text asset Resources/Localisation/<languageCode>, one `ID=text` per line, read on
 * first use and again whenever the system language changes. An ID with no text gives the ID itself,
 * so a missing string shows on screen instead of breaking the callers that format it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UniLocalisation
{
	public static class Localisation
	{
		private static readonly LanguageDefinition[] languages =
		{
			new LanguageDefinition(SystemLanguage.English, "en"),
			new LanguageDefinition(SystemLanguage.French, "fr"),
			new LanguageDefinition(SystemLanguage.German, "de"),
			new LanguageDefinition(SystemLanguage.Spanish, "es"),
			new LanguageDefinition(SystemLanguage.Italian, "it"),
		};

		private static SystemLanguage loadedSystemLanguage;
		private static int currentLanguageIndex = -1;
		private static Dictionary<string, string> strings = new Dictionary<string, string>();

		public static string GetString(string id)
		{
			UpdateLanguage();

			string text;
			if (id != null && strings.TryGetValue(id, out text))
				return text;
			return id ?? string.Empty;
		}

		// Index of the current language in the definitions; font schemes list their fonts in this order.
		internal static int CurrentLanguageIndex
		{
			get
			{
				UpdateLanguage();
				return currentLanguageIndex;
			}
		}

		private static void UpdateLanguage()
		{
			if (currentLanguageIndex >= 0 && loadedSystemLanguage == Application.systemLanguage)
				return;

			loadedSystemLanguage = Application.systemLanguage;
			currentLanguageIndex = 0;
			for (int i = 0; i < languages.Length; i++)
			{
				if (languages[i].systemLanguage == loadedSystemLanguage)
					currentLanguageIndex = i;
			}

			strings.Clear();
			TextAsset stringsFile = Resources.Load<TextAsset>("Localisation/" + languages[currentLanguageIndex].languageCode);
			if (stringsFile == null)
			{
				currentLanguageIndex = 0;
				stringsFile = Resources.Load<TextAsset>("Localisation/" + languages[0].languageCode);
			}
			if (stringsFile == null)
			{
				Debug.LogWarning("Localisation: no strings file for language " + languages[currentLanguageIndex].languageCode);
				return;
			}

			foreach (string line in stringsFile.text.Split('\n'))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
					strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}
	}
}
