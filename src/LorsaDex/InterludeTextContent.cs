/*
 * Fills a UI Text, when enabled, with a localized string. The key combines the current story name
 * with either Title or the interlude state's enum name, and the chapter number is appended for the
 * Interlude state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex {
  [AddComponentMenu("LorsaDex/InterludeTextContent")]
  [ExecuteInEditMode]
  public class InterludeTextContent : MonoBehaviour {

    // Attributes
    public bool title = false;

    private Text _textComponent = null;
    private Text TextComponent{
      get {
        if( _textComponent == null ) {
          _textComponent = GetComponent<Text>();
        }
        return _textComponent;
      }
    }

    private string StringId
		{
			get
			{
				string stringId = SceneController.Instance.CurrentStory.storyName + "_";

				if( title ) {
					stringId += "Title";
				} else {
					stringId += "" + InterludeStateManager.State;
				}

				return stringId;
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

			string localizedStringId = StringId;

			// Specific stringId pattern for Interlude == last-chapter-number.
			if( InterludeStateManager.State == EInterludeState.Interlude && ( title == false ) ) {
				// Appends the chapter index, one lower right after a save restore but never below
				// 0. For example, story S with index 3, just restored, gives the key S_Interlude2.
				int chapterIndex = SceneController.Instance.CurrentChapter.chapterIndex;
				if( SceneController.Instance.JustRestoredGameSave ) {
					if( chapterIndex > 0 ) {
						chapterIndex--;
					}
				}
				localizedStringId += chapterIndex;
			}

			// The text is only refreshed on enable, so a later state change shows the next time
			// the object is enabled.
			TextComponent.text = UniLocalisation.Localisation.GetString( localizedStringId );
			if( !title ) {
				TextComponent.text = TextComponent.text;
			}
    }
  }
}
