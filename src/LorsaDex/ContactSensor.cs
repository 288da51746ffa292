/*
 * Keeps a list of ContactSensors on rigidbodies currently touching this object in 2D and raises
 * onContactsChange when contacts begin or end. Bodies without a ContactSensor are ignored on
 * enter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ContactSensor")]
	public class ContactSensor : MonoBehaviour
	{
		public System.Action<ContactSensor> onContactsChange;

		List<ContactSensor> contacts = new List<ContactSensor>();

		public List<ContactSensor> Contacts { get { return contacts; } }

		void OnCollisionEnter2D(Collision2D collision)
		{
			ContactSensor contactSensor = GetContact(collision);
			if (contactSensor != null)
			{
				contacts.Add(contactSensor);
				if (onContactsChange != null)
					onContactsChange(this);
			}
		}

		void OnCollisionExit2D(Collision2D collision)
		{
			ContactSensor contactSensor = GetContact(collision);
			// RemoveAll drops every matching entry, and the event fires on every exit, even when
			// nothing was removed.
			contacts.RemoveAll((item) => {return item == contactSensor;});
			if (onContactsChange != null)
				onContactsChange(this);
		}

		ContactSensor GetContact(Collision2D collision)
		{
			if (collision.collider.attachedRigidbody == null)
				return null;
			else
				return collision.collider.attachedRigidbody.GetComponent<ContactSensor>();
		}
	}
}
