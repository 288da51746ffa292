/*
 * Checks that text follows the system language set through EngineHost: string lookups by id, UI
 * labels that localise themselves, the rate box's alert texts, and text meshes that take font,
 * size, style and case from a FontLocalisationScheme. Each test sets the language before it builds
 * its objects. The helpers add their components to an inactive object and activate it last, so
 * each component first runs with every field already set.
 */
using System.Collections.Generic;
using PaperPlaneTools;
using UniLocalisation;
using UnityEngine.UI;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	// The French strings come from the tests' own Data/Localisation/fr.txt, copied beside the build under Resources/.
	public class LocalisationTests : GameTestBase
	{
		/// <summary>
		/// Returns the Text that a LocalisedUIText fills. The id goes into the component's nested
		/// localisedText through the Set helper before activation, so the label is filled from its
		/// first run.
		/// </summary>
		static Text MakeLocalisedText(string id)
		{
			var go = new GameObject("Label");
			go.SetActive(false);
			var text = go.AddComponent<Text>();
			var localised = go.AddComponent<LocalisedUIText>();
			Set(localised.localisedText, "localisationID", id);
			go.SetActive(true);
			return text;
		}

		[Fact]
		public void J25_StringsFollowTheSystemLanguage()
		{
			EngineHost.SetSystemLanguage(SystemLanguage.French);
			Assert.Equal("Chapitre", Localisation.GetString("MainMenu_Chapter"));
			// An id with no string comes back as the id itself, not as an empty string.
			Assert.Equal("MainMenu_Missing", Localisation.GetString("MainMenu_Missing"));
			var label = MakeLocalisedText("MainMenu_Chapter");
			Assert.Equal("Chapitre", label.text);

			// The localisation component is wired to the rate box while the object is inactive;
			// once it is active, Show records an alert whose French texts are checked below.
			var rateBoxGo = new GameObject("RateBox");
			rateBoxGo.SetActive(false);
			var rateBox = rateBoxGo.AddComponent<RateBoxPrefabScript>();
			rateBoxGo.AddComponent<RateBoxLocalisation>().rateBox = rateBox;
			rateBoxGo.SetActive(true);
			RateBox.Instance.Show();
			// Shown may already hold alerts, so the newest one is read from its end.
			var alert = RateBox.Instance.Shown[RateBox.Instance.Shown.Count - 1];
			Assert.Equal("Le jeu vous plaît ?", alert.title);
			Assert.Equal("Si vous l'aimez, prenez un moment pour le noter. Merci !", alert.message);
			Assert.Equal("Plus tard", alert.postponeButton);
			Assert.Equal("Noter", alert.rateButton);

			// Back in English, the label shows the English text when it is enabled again.
			EngineHost.SetSystemLanguage(SystemLanguage.English);
			label.gameObject.SetActive(false);
			label.gameObject.SetActive(true);
			Assert.Equal("Chapter", label.text);
		}

		[Fact]
		public void LanguagesWithoutStringsFallBackToEnglish()
		{
			// German is defined but ships no strings file; Japanese is not defined.
			EngineHost.SetSystemLanguage(SystemLanguage.German);
			Assert.Equal("Later", Localisation.GetString("RateBox_PostponeButton"));
			EngineHost.SetSystemLanguage(SystemLanguage.Japanese);
			Assert.Equal("Touch the book to open it", Localisation.GetString("MainMenu_TouchToOpen"));
			// A null id gives an empty string, both from GetString and on a label built with it.
			Assert.Equal("", Localisation.GetString(null));
			Assert.Equal("", MakeLocalisedText(null).text);
		}

		/// <summary>
		/// Builds a caption at character size 1 and adds LocalisedTextMeshFont last, on the
		/// inactive object, so activation applies the current language's entry to these values.
		/// With size 1, the expected size is simply 1 plus the entry's offset.
		/// </summary>
		static TextMesh MakeTextMesh(string text, Font font)
		{
			var go = new GameObject("Caption");
			go.SetActive(false);
			var mesh = go.AddComponent<TextMesh>();
			mesh.text = text;
			mesh.font = font;
			mesh.characterSize = 1f;
			go.AddComponent<LocalisedTextMeshFont>();
			go.SetActive(true);
			return mesh;
		}

		[Fact]
		public void J26_TextMeshTakesTheLanguageFontScaleStyleAndCase()
		{
			var sans = new Font { name = "Sans" };
			var serif = new Font { name = "Serif" };
			var scheme = Make<FontLocalisationScheme>("Fonts");
			// The asserts show entry 0 serving English and entry 1 serving French.
			scheme.fonts = new List<LanguageFont>
			{
				new LanguageFont { characterScaleOffset = -0.25f },
				new LanguageFont { font = serif, characterScaleOffset = 0.5f, fontStyle = FontStyle.Bold, textCase = selsavio.gkTextMeshCase.ETextCase.Upper },
			};

			EngineHost.SetSystemLanguage(SystemLanguage.French);
			var french = MakeTextMesh("Chapitre", sans);
			Assert.Same(serif, french.font);
			// French: 1 + 0.5 = 1.5, with the serif font and bold taken from entry 1.
			Assert.Equal(1.5f, french.characterSize);
			Assert.Equal(FontStyle.Bold, french.fontStyle);
			// The Upper case setting rewrites the text itself.
			Assert.Equal("CHAPITRE", french.text);

			// English keeps the caption's font, scaled by its offset.
			EngineHost.SetSystemLanguage(SystemLanguage.English);
			var english = MakeTextMesh("Chapter", sans);
			Assert.Same(sans, english.font);
			// The English entry has no font, so Sans stays, and 1 - 0.25 = 0.75.
			Assert.Equal(0.75f, english.characterSize);
			Assert.Equal("Chapter", english.text);

			// A language the scheme has no entry for keeps the caption's own settings.
			scheme.fonts.RemoveAt(1);
			EngineHost.SetSystemLanguage(SystemLanguage.French);
			var plain = MakeTextMesh("Chapitre", sans);
			Assert.Same(sans, plain.font);
			Assert.Equal(1f, plain.characterSize);
			Assert.Equal("Chapitre", plain.text);
		}
	}
}
