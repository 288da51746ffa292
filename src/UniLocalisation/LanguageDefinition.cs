/*
 * Pairs a Unity system language with a language code in a serializable form; the right-to-left and
 * flip flags default to false.
 */
using System;
using UnityEngine;


namespace UniLocalisation
{
	[Serializable]
	public class LanguageDefinition
	{

		public LanguageDefinition( SystemLanguage a_eSystemLanguage, string a_oLanguageCode )
		{
			systemLanguage = a_eSystemLanguage;
			languageCode = a_oLanguageCode;
		}

		public SystemLanguage	systemLanguage;
		public string			languageCode = null;

		public bool				rightToLeft = false;
		public bool				flip = false;
	}

}
