using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ShadowSprite")]
	[ExecuteInEditMode]
	public class ShadowSprite : MonoBehaviour
	{
		// Methods
		
		void		GetComponent()
		{
			if (sprite == null)
				sprite = GetComponent<SpriteRenderer>();
		}
		
		// Properties
		
		public SpriteRenderer sprite;
	}
}
