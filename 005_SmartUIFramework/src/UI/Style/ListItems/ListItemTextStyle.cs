/*
 * Style container for a text list item, built on ElementStyle, that holds text, background and
 * border styles as plain settable properties. The border is exposed under the name Border, and
 * nothing is validated on assignment.
 */
using SmartUIFramework.UI.Style;

namespace SmartUIFramework.UI.Style.ListItems

{
    public class ListItemTextStyle : ElementStyle

    {            private TextStyle textStyle;            private BackgroundStyle backgroundStyle;            private BorderStyle borderStyle;



        public TextStyle TextStyle

        {

            get { return textStyle; }

            set { textStyle = value; }

        }        public BackgroundStyle BackgroundStyle

        {

            get { return backgroundStyle; }

            set { backgroundStyle = value; }

        }        public BorderStyle Border

        {

            get { return borderStyle; }

            set { borderStyle = value; }

        }

        public ListItemTextStyle()

        {

        }

    }

}
