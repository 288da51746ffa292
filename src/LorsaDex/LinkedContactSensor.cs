/*
 * Collects every ContactSensor linked to this object's sensor through chains of touching bodies.
 * On any change from this sensor or a collected one, it unsubscribes from all of them, clears the
 * list and rebuilds it recursively, subscribing to each sensor it finds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/LinkedContactSensor")]
	public class LinkedContactSensor : MonoBehaviour
	{
		ContactSensor thisContactSensor;

		List<ContactSensor> contacts = new List<ContactSensor>();

		public List<ContactSensor> Contacts { get { return contacts; } }

		void Awake()
		{
			thisContactSensor = GetComponent<ContactSensor>();
			thisContactSensor.onContactsChange += OnContactsChange;
		}

		void OnDestroy()
		{
			thisContactSensor.onContactsChange -= OnContactsChange;
			foreach (var item in contacts)
			{
				if (item != null)
					item.onContactsChange -= OnContactsChange;
			}
		}

		void OnContactsChange(ContactSensor contactSensor)
		{
			foreach (var item in contacts)
			{
				if (item != null)
					item.onContactsChange -= OnContactsChange;
			}
			contacts.Clear();
			AddContactBodies_Recursive(thisContactSensor);
		}

		void AddContactBodies_Recursive(ContactSensor contactSensor)
		{
			foreach (var item in contactSensor.Contacts)
			{
				// Skipping its own sensor and sensors already listed stops the recursion from
				// looping between bodies that touch each other.
				if (thisContactSensor == item)
					continue;
				if (!contacts.Contains(item))
				{
					contacts.Add(item);
					item.onContactsChange += OnContactsChange;
					AddContactBodies_Recursive(item);
				}
			}
		}
	}
}
