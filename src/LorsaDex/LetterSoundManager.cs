using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/LetterSoundManager ")]
	public class LetterSoundManager : MonoBehaviour
	{	
		public LetterMoveSoundProperties move= null;
		
		static private LetterSoundManager instance;
		
		static public LetterSoundManager Instance
		{
			get {
				return LetterSoundManager.instance;
			}
		}
		
		void Awake()
		{
			// First we check if there are any other instances conflicting
			if(instance == null)
			{
				// If not, set instance to this
				instance = this;
			}
			
			// If instance already exists and it's not this:
			else
			{
				// Destroy this, this enforces our singleton pattern so there can only be one instance
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				
				return; 
			}
		}

		void OnDestroy()
		{
			if(instance == this)
				instance = null;
		}
		
	}
}
