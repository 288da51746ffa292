using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/VoiceOverManager")]
	public class VoiceOverManager : MonoBehaviour
    {
        static VoiceOverManager instance;
        public static VoiceOverManager Instance {  get { return instance; } }
        public void PlayVoiceOver(string voiceOverId)
        {
            
        }

        
		void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}

		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
	}
}
