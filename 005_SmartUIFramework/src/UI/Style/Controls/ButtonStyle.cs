/*
 * Holds a button's look for its normal and pressed states: text styles, borders, a list of
 * background pieces for each state, how those pieces are arranged, and haptic feedback settings.
 * It only stores values and checks none of them.
 */
using System.Collections.Generic;

namespace SmartUIFramework.UI.Style.Controls
{
    public class ButtonStyle : ElementStyle
    {

        #region Private properties

        //Text style of the button
        private TextStyle textStyle;
        private TextStyle textStylePressed;
        /// <summary>
        /// Both background lists are created with the object and exposed through getter-only
        /// properties, so callers add to or clear these same lists instead of replacing them.
        /// Nothing here ties the entry count to BackgroundType; the SMFStyle preset pairs Three
        /// with three entries in left, middle, right order.
        /// </summary>
        private List<BackgroundStyle> _BackgroundNormal = new List<BackgroundStyle>();
        private List<BackgroundStyle> _BackgroundPressed = new List<BackgroundStyle>();
        private ButtonBackgroundType backgroundType;
        private BorderStyle borderNormal;
        private BorderStyle borderPressed;
        private HapticFeedback hapticFeedback;
        /// <summary>
        /// Only stored here; the SMFStyle button preset sets it to 30.
        /// </summary>
        private int hapticFeedbackTime;

        #endregion

        #region Public properties

        public TextStyle TextStyle
        {
            get { return textStyle; }
            set { textStyle = value; }
        }
        public TextStyle TextStylePressed
        {
            get { return textStylePressed; }
            set { textStylePressed = value; }
        }

        public ButtonBackgroundType BackgroundType
        {
            get { return backgroundType; }
            set { backgroundType = value; }
        }

        public List<BackgroundStyle> BackgroundNormal
        {
            get { return _BackgroundNormal; }
        }

        public List<BackgroundStyle> BackgroundPressed
        {
            get { return _BackgroundPressed; }
        }

        public BorderStyle BorderNormal
        {
            get { return borderNormal; }
            set { borderNormal = value; }
        }

        public BorderStyle BorderPressed
        {
            get { return borderPressed; }
            set { borderPressed = value; }
        }

        public HapticFeedback HapticFeedback
        {
            get { return hapticFeedback; }
            set { hapticFeedback = value; }
        }

        public int HapticFeedbackTime
        {
            get { return hapticFeedbackTime; }
            set { hapticFeedbackTime = value; }
        }

        #endregion
    }
}
