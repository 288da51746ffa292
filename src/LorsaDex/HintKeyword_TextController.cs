/*
 * Turns the bracketed keywords in a UI Text into rich-text colour spans and animates their colour
 * when a keyword hint starts. On the first LateUpdate it stores the raw text and finds its keyword
 * matches. From then on, each SetHintKeywordColor call rebuilds the displayed text from that
 * stored copy, with the brackets removed and each keyword wrapped in a colour tag. While the
 * object is enabled it listens to HintKeyword_Manager.onHintkeyword_Begin and runs
 * Transition_HintKeyword for its own colour asset.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/HintKeyword_TextController")]
    public class HintKeyword_TextController : LetterBehaviourBase
    {                
        public Transition_HintKeyword.SpecificProperties specificProperties;

        private bool firstUpdate = true;
        private Text textComponent = null;
        public Text TextComponent { get { return textComponent; } }

        private Color textColor;
        public Color TextColor { get { return textColor; } }

        /// <summary>
        /// The raw text, brackets included, read once. Every recolour starts again from this copy,
        /// so colour tags never pile up.
        /// </summary>
        private string text;
        private bool started = false;

        /// <summary>
        /// This stays null until FirstUpdate, so SetHintKeywordColor must not run before it.
        /// </summary>
        private MatchCollection matchCollection = null;

        private Coroutine lastTransition = null;

        public void SetHintKeywordColor(Color color)
        {
            string colorHex = ColorToHex(color);
            string textValue = text;
            foreach (Match item in matchCollection)
            {
                string colorBalise = "<color=#" + colorHex + ">" + item.Groups[1].Value + "</color>";
                // Replace changes every copy of the bracketed span. A keyword that appears twice
                // therefore gets coloured on the first match, and the second match finds nothing
                // left to replace.
                textValue = textValue.Replace(item.Groups[0].Value, colorBalise);
            }
            
            textComponent.text = textValue;
        }

        private void LateUpdate()
        {
            // The text, the colour and the regex are read on the first LateUpdate, after every
            // Awake and Start has run, and not at enable time.
            if (firstUpdate)
            {
                FirstUpdate();
                firstUpdate = false;
            }
        }

        private void FirstUpdate()
        {
            textComponent = GetComponent<Text>();
            textColor = textComponent.color;
            text = TextComponent.text;
            matchCollection = HintKeyword_Manager.Instance.HintKeywordRegex.Matches(text);

            // Uses the text's own colour, so the keywords at first look the same as the
            // surrounding text, with only the brackets removed.
            SetHintKeywordColor(textColor);

            started = true;
        }

        private void OnEnable()
        {
            HintKeyword_Manager.onHintkeyword_Begin += OnHintkeywordBegin;

            // Restores the rest colour when the object is enabled again. The started flag prevents
            // this before FirstUpdate has built matchCollection.
            if(started)
            { 
                SetHintKeywordColor(textColor);
            }
        }

        private void OnDisable()
        {
            HintKeyword_Manager.onHintkeyword_Begin -= OnHintkeywordBegin;
        }

        private void OnHintkeywordBegin()
        {
            // Stops the running transition first, so two coroutines never write the same text in
            // the same frame.
            if (lastTransition != null)
            {
                StopCoroutine(lastTransition);
            }

            lastTransition = StartCoroutine(Transition_HintKeyword.DoTransition(this, HintKeyword_Manager.Instance.transition, specificProperties));
        }

        private static string ColorToHex(Color32 color)
        {
            // Color becomes Color32 (bytes 0-255), and the bytes are written as RRGGBBAA for the
            // rich-text color tag. For example, opaque pure red gives "FF0000FF".
            return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
        }
    }
}
