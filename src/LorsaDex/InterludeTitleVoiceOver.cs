/*
 * Plays the story's title voice-over when a VoiceOverManager exists. The key is the story name
 * plus _Title, the same key the title text uses.
 */
using UnityEngine;

namespace LorsaDex {
  /// <summary>
	/// Used to trigger a voiceOver
	/// </summary>
  [AddComponentMenu("LorsaDex/InterludeTitleVoiceOver")]
  public class InterludeTitleVoiceOver : MonoBehaviour {

    // Methods
    public void OnTitleVoiceOver()
		{
			string voicoverStringId = SceneController.Instance.CurrentStory.storyName + "_Title";
			if( VoiceOverManager.Instance != null ) {
				VoiceOverManager.Instance.PlayVoiceOver( voicoverStringId );
			}
		}
  }
}
