/*
 * Holds what the user chose when a SmartMessageBox was closed through one of its soft keys. Each
 * internal constructor matches one dialog kind and sets Type accordingly, and most setters are
 * private, so only the dialog fills the object in. ShowDontAskMeAgin records whether the overload
 * used carries a don't-ask-again value, and DontAskMeAgain holds that checkbox state. Fields that
 * do not apply to the kind keep their defaults: a null radio, an empty checkbox list, null text
 * and zero for the number.
 */
using System;
using System.Collections.Generic;

namespace SmartUIFramework.UI.Dialogs
{
    public class MessageBoxResult
    {
        public MessageBoxType Type
        {
            get { return resultType; }
            private set { resultType = value; }
        }

        public bool ShowDontAskMeAgin
        {
            get { return showDontAskMeAgin; }
            set { showDontAskMeAgin = value; }
        }

        public DialogBoxButton ClickedButton
        {
            get { return clickedButton; }
            private set { clickedButton = value; }
        }

        public Object CheckedRadio
        {
            get { return checkedRadio; }
            private set { checkedRadio = value; }
        }

        /// <summary>
        /// Has only a getter: the list is created with the object and filled by the checkbox
        /// constructors with the Tag of each checked box, so it is empty rather than null for other
        /// kinds.
        /// </summary>
        public List<Object> CheckedCheckBoxes
        {
            get { return checkedCheckBoxes; }
        }

        public string TextInputResult
        {
            get { return textInputResult; }
            private set { textInputResult = value; }
        }

        public double NumericInputResult
        {
            get { return numericInputResult; }
            private set { numericInputResult = value; }
        }

        public bool DontAskMeAgain
        {
            get { return dontAskMeAgain; }
            set { dontAskMeAgain = value; }
        }
        
        MessageBoxType resultType;
        bool showDontAskMeAgin;
        DialogBoxButton clickedButton;
        Object checkedRadio;
        List<object> checkedCheckBoxes = new List<object>();
        string textInputResult;
        double numericInputResult;
        private bool dontAskMeAgain;

        /// <summary>
        /// Plain result with no don't-ask-again checkbox; a bool second argument binds to the next
        /// overload instead.
        /// </summary>
        internal MessageBoxResult(DialogBoxButton btn)
        {
            Type = MessageBoxType.Normal;
            ShowDontAskMeAgin = false;
            ClickedButton = btn;
        }

        internal MessageBoxResult(DialogBoxButton btn, Boolean dontAskMeAgain)
        {
            Type = MessageBoxType.Normal;
            ShowDontAskMeAgin = true;
            ClickedButton = btn;
            DontAskMeAgain = dontAskMeAgain;
        }

        /// <summary>
        /// Radio result when the don't-ask-again checkbox was shown; checkedRadio is null when no
        /// radio was checked.
        /// </summary>
        internal MessageBoxResult(DialogBoxButton btn, Object checkedRadio, Boolean dontAskMeAgain)
        {
            Type = MessageBoxType.Radio;
            ShowDontAskMeAgin = true;
            ClickedButton = btn;
            DontAskMeAgain = dontAskMeAgain;
            CheckedRadio = checkedRadio;
        }
        internal MessageBoxResult(DialogBoxButton btn, Object checkedRadio)
        {
            Type = MessageBoxType.Radio;
            ShowDontAskMeAgin = false;
            ClickedButton = btn;
            CheckedRadio = checkedRadio;
        }

        /// <summary>
        /// SetResult passes an object[] of tags, which binds to this params overload rather than to
        /// the single-Object radio overload, because C# overload resolution prefers the identity
        /// conversion from object[] to Object[].
        /// </summary>
        internal MessageBoxResult(DialogBoxButton btn, params Object[] checkedBoxes)
        {
            Type = MessageBoxType.CheckBox;
            ShowDontAskMeAgin = false;
            ClickedButton = btn;
            CheckedCheckBoxes.AddRange(checkedBoxes);
        }
        
        internal MessageBoxResult(DialogBoxButton btn, bool dontAskMeAgain, params Object[] checkedBoxes)
        {
            Type = MessageBoxType.CheckBox;
            ShowDontAskMeAgin = true;
            ClickedButton = btn;
            DontAskMeAgain = dontAskMeAgain;
            CheckedCheckBoxes.AddRange(checkedBoxes);
        }

        /// <summary>
        /// Text-entry result; result is the box's text as typed, with no conversion.
        /// </summary>
        internal MessageBoxResult(DialogBoxButton btn, bool dontAskMeAgain, string result)
        {
            Type = MessageBoxType.TextInput;
            ShowDontAskMeAgin = true;
            ClickedButton = btn;
            DontAskMeAgain = dontAskMeAgain;
            TextInputResult = result;
        }

        /// <summary>
        /// Numeric-entry result, built only after the box's text has parsed successfully; result is
        /// the parsed value.
        /// </summary>
        internal MessageBoxResult(DialogBoxButton btn, bool dontAskMeAgain, double result)
        {
            Type = MessageBoxType.NumericInput;
            ShowDontAskMeAgin = true;
            ClickedButton = btn;
            DontAskMeAgain = dontAskMeAgain;
            NumericInputResult = result;
        }
    }
}
