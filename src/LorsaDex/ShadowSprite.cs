/*
 * Holds the SpriteRenderer that Shadow moves, scales and tints; it is looked up on this object
 * only when the inspector leaves it unassigned.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ShadowSprite")]
	[ExecuteInEditMode]
	public class ShadowSprite : MonoBehaviour
	{
		// Methods
		
		void		Awake()
		{
			GetComponent();
		}
		void		GetComponent()
		{
			if (sprite == null)
				sprite = GetComponent<SpriteRenderer>();
		}
		
		// Properties
		
		public SpriteRenderer sprite;
	}
}
