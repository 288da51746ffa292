/*
 * Wraps a serialized localisation ID. Value calls UniLocalisation.Localisation.GetString on every
 * read, so it returns whatever that lookup gives at that moment.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace UniLocalisation
{
	[Serializable()]
	public class LocalisedString
	{
		public string LocalisationID
		{
			get { return localisationID; }
		}

		public string Value
		{
			get { return UniLocalisation.Localisation.GetString(localisationID); }
		}

		[SerializeField]
		private string localisationID;
	}

}
