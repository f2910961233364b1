/*
 * String keys that name the skin resources of the controls: button pieces, text box borders, list
 * item states, slider, message box, check box, header and time picker parts.
 */
using System.Xml.Serialization;
using SmartUIFramework.UI.Style;

namespace SmartUIFramework
{
    public static class RessourceStrings
    {
        /// <summary>
        /// The button keys come as left, middle and right pieces, each in a normal and a pressed
        /// variant.
        /// </summary>
        public const string ButtonLeft = "ButtonLeft";
        public const string ButtonMiddle = "ButtonMiddle";
        public const string ButtonRight = "ButtonRight";
        public const string ButtonPressedLeft = "ButtonPressedLeft";
        public const string ButtonPressedMiddle = "ButtonPressedMiddle";
        public const string ButtonPressedRight = "ButtonPressedRight";
        /// <summary>
        /// The text box keys name eight border pieces: three on top, the two middle sides and three
        /// on the bottom, with no middle-center entry.
        /// </summary>
        public const string TextBoxTopLeft = "TextBoxTopLeft";
        public const string TextBoxTopCenter = "TextBoxTopCenter";
        public const string TextBoxTopRight = "TextBoxTopRight";
        public const string TextBoxMiddleLeft = "TextBoxMiddleLeft";
        public const string TextBoxMiddleRight = "TextBoxMiddleRight";
        public const string TextBoxBottomLeft = "TextBoxBottomLeft";
        public const string TextBoxBottomCenter = "TextBoxBottomCenter";
        public const string TextBoxBottomRight = "TextBoxBottomRight";
        public const string SmartListItemHeader = "SmartListItemHeader";
        public const string SmartListItemLabel = "SmartListItemLabel";
        public const string SmartListItemLabelPressed = "SmartListItemLabelPressed";
        public const string SmartListItemLabelSelected = "SmartListItemLabelSelected";
        public const string SliderBarBackground = "SliderBarBackground";
        public const string MessageBoxBack = "MessageBoxBack";
        public const string checkBoxTicked = "checkBoxTicked";
        public const string checkBox = "checkBox";
        /// <summary>
        /// This is the one key whose value differs from its constant name, so lookups use the
        /// string headerBack.
        /// </summary>
        public const string HeaderBackground = "headerBack";
		
		// +++ SmartTimePicker +++
		public const string leftArrow = "leftArrow";
		public const string leftArrowPressed = "leftArrowPressed";
		public const string rightArrow = "rightArrow";
		public const string rightArrowPressed = "rightArrowPressed";
		
		/// <summary>
		/// Normal, pressed and selected variants of the time picker item background.
		/// </summary>
		public const string datePickerItemBackground = "datePickerItemBackground";
		public const string datePickerItemBackgroundPressed = "datePickerItemBackgroundPressed";
		public const string datePickerItemBackgroundSelected = "datePickerItemBackgroundSelected";
		// --- SmartTimePicker ---
    }
}
