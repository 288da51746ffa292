/*
 * On enable, sets a UI Text to the uppercased localized Chapter word, a space, and the scene
 * controller's StoryIndex minus one. For example, StoryIndex 3 shows the number 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace LorsaDex {
  [AddComponentMenu("LorsaDex/LaunchStoryChapterTitle")]
  [ExecuteInEditMode]
  public class LaunchStoryChapterTitle : MonoBehaviour {
    // Attributes
    private Text _textComponent = null;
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
      // Without a scene controller the text keeps whatever it held.
      if( SceneController.Instance == null ) {
        return;
      }

      TextComponent.text = UniLocalisation.Localisation.GetString( "Chapter").ToUpper()+" "+( SceneController.Instance.StoryIndex - 1);
    }
  }
}
