/*
 * On enable, sets a UI Text to the uppercased localized string whose key is the current story name
 * plus _Launch.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace LorsaDex {
  [ExecuteInEditMode]
  [AddComponentMenu("LorsaDex/LaunchStoryTextContent")]
  public class LaunchStoryTextContent : MonoBehaviour {

    // Attributes
    private Text _textComponent = null;
    /// <summary>
    /// Looked up once and cached; a null result is looked up again on the next access.
    /// </summary>
    private Text TextComponent{
      get {
        if( _textComponent == null ) {
          _textComponent = GetComponent<Text>();
        }
        return _textComponent;
      }
    }

    // Methods
    void OnEnable() => UpdateTextContent();

    private void UpdateTextContent()
    {
      // Leaves the text unchanged when the scene controller, story or chapter is missing.
      if( SceneController.Instance == null ) {
				return;
			}
			if( SceneController.Instance.CurrentStory == null ) {
				return;
			}
			if( SceneController.Instance.CurrentChapter == null ) {
				return;
			}

			string localizedStringId = SceneController.Instance.CurrentStory.storyName + "_Launch";

			TextComponent.text = UniLocalisation.Localisation.GetString( localizedStringId ).ToUpper();
    }
  }
}
