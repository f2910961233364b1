/*
 * Carries everything SmartMessageBox needs to build a dialog: its kind, title and text, the two
 * soft-key captions, an optional don't-ask-again caption, default values for the input kinds, and
 * the radio and checkbox choices. The three dictionaries are created with the object and exposed
 * only through getters, so callers fill them with Add and cannot replace them. Checkbox entries
 * are split in two: CheckBoxes maps a key to its initial checked state and CheckBoxesTexts maps
 * the same key to its caption. The dialog looks each CheckBoxes key up in CheckBoxesTexts, so both
 * must hold the same keys.
 */
using System;
using System.Collections.Generic;


namespace SmartUIFramework.UI.Dialogs
{
    public class MessageBoxParams
    {
        public MessageBoxType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string LeftMenuItem
        {
            get { return leftMenuTitle; }
            set { leftMenuTitle  = value; }
        }

        public string RightMenuItem
        {
            get { return rightMenuTitle; }
            set { rightMenuTitle = value; }
        }
        /// <summary>
        /// A null or empty caption means no don't-ask-again checkbox is created; any other value
        /// becomes the checkbox text.
        /// </summary>
        public string ShowDontAskMeAgin
        {
            get { return showDontAskAgin; }
            set { showDontAskAgin = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public bool AllowClosing
        {
            get { return allowClosing; }
            set { allowClosing = value; }
        }

        public string TextInputDefaultValue
        {
            get { return textInputDefaultValue; }
            set { textInputDefaultValue = value; }
        }

        public Double NumericInputDefaultValue
        {
            get { return numericInputDefaultValue; }
            set { numericInputDefaultValue = value; }
        }

        /// <summary>
        /// Compared with the RadioButtons keys both by reference and by Equals; the matching key
        /// starts checked, and if none matches, no radio starts checked.
        /// </summary>
        public Object SelectedRadio
        {
            get { return selectedRadio; }
            set { selectedRadio = value; }
        }

        private Dictionary<Object, string> radios = new Dictionary<Object, string>();
        private Dictionary<Object, bool> checkBoxes = new Dictionary<Object, bool>();
        private Dictionary<Object, string> checkBoxesTexts = new Dictionary<Object, string>();

        /// <summary>
        /// Maps each radio key, which is returned as the result's CheckedRadio, to the caption
        /// shown beside it.
        /// </summary>
        public Dictionary<Object, string> RadioButtons
        {
            get
            {
                return radios;
            }
        }
        public Dictionary<Object, bool> CheckBoxes
        {
            get
            {
                return checkBoxes;
            }
        }

        public Dictionary<Object, string> CheckBoxesTexts
        {
            get
            {
                return checkBoxesTexts;
            }
        }

        MessageBoxType type;            //Type of the messagebox
        string showDontAskAgin;         //Shows the "Don't display this dialog next time" checkbox with the given text
        bool allowClosing;              //If closing is allowed or the cancel key must be pressed
        string textInputDefaultValue;   //Only needed in TextInput type displays
        Double numericInputDefaultValue;//Only needed in NumericInput type displays
        private Object selectedRadio;

        private string leftMenuTitle;
        private string rightMenuTitle;
        private string title;
        private string text;
    }
}
