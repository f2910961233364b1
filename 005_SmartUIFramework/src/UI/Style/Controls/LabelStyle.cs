/*
 * Style container for a label control, built on ElementStyle, that groups a text style, a border
 * style and a background style as plain settable properties. The parameterless constructor leaves
 * all three at their defaults until they are assigned.
 */
using SmartUIFramework.UI.Style;

namespace SmartUIFramework.UI.Style.Controls

{
    public class LabelStyle : ElementStyle

    {            private TextStyle textStyle;            private BorderStyle borderStyle;            private BackgroundStyle backgroundStyle;



        public TextStyle TextStyle

        {

            get { return textStyle; }

            set { textStyle = value; }

        }        public BorderStyle BorderStyle

        {

            get { return borderStyle; }

            set { borderStyle = value; }

        }        public BackgroundStyle BackgroundStyle

        {

            get { return backgroundStyle; }

            set { backgroundStyle = value; }

        }

        public LabelStyle()

        {

        }

    }

}
