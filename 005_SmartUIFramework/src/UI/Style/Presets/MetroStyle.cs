/*
 * Builds one shared dark theme as a tree of style objects, created on first demand and then
 * reused. Reading UIStyle calls InitStyle once; it records the executing assembly, creates an
 * empty UIStyle and fills each slot by calling one builder per control kind. Every builder makes
 * fresh brushes, fonts, pens and images through ResourceManager.Instance and returns a new object.
 * The public builders can also be called on their own to get an independent copy of one part of
 * the theme. Controls then read their slot from the shared UIStyle, as SmartListItemHeader does
 * with ListItemHeaderStyle.
 */
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;

using SmartUIFramework.Imaging;

using SmartUIFramework.UI.Style.Controls;
using SmartUIFramework.UI.Style.ListItems;
using SmartUIFramework.UI.Style.Dialogs;
using SmartUIFramework.UI.Style.Controls.TabStyles;
namespace SmartUIFramework.UI.Style.Presets
{
    /// <summary>
    /// MetroStyle in SmartUI. Metro is the new style by Microsoft.
    /// </summary>
    public class MetroStyle
    {
        /// <summary>
        /// Passed with the margins, sized backgrounds, pens and images built below, while font
        /// sizes are passed without it; changing it changes the argument all of those calls receive
        /// at once.
        /// </summary>
        const int designTimeDPI = 192;
        
        /// <summary>
        /// Stays null until the first read of UIStyle and then holds the single instance every
        /// later read returns, so a change made to one of its members is seen by all callers.
        /// </summary>
        static UIStyle _privateStyle;

        /// <summary>
        /// Set at the start of InitStyle and read only by GetListItemCheckBoxStyle to find its
        /// embedded images; it must be assigned before that builder runs.
        /// </summary>
        static Assembly assembly;
        /// <summary>
        /// Style list
        /// </summary>
        public static UIStyle UIStyle {
            get {
                // A null field is the only trigger for building, so the theme is built once and
                // not rebuilt while the field stays set.
                if (_privateStyle == null)
                    InitStyle();
                return _privateStyle;
            }
        }

        /// <summary>
        /// Creates the container first and then fills it slot by slot.
        /// </summary>
        private static void InitStyle() {
            // This assignment has to come before the builder calls, because the checkbox builder
            // loads its images from this assembly.
            assembly = System.Reflection.Assembly.GetExecutingAssembly();
            _privateStyle = new UIStyle();
            //SmartUIFramework styles
            _privateStyle.ButtonStyle = GetButtonStyle();
            _privateStyle.CalendatStyle = GetCalendarStyle();
            _privateStyle.HeaderStyle = GetHeaderStyle();
            _privateStyle.LabelStyle = GetLabelStyle();
            _privateStyle.ListStyle = GetListStyle();
            _privateStyle.ListItemCheckBoxStyle = GetListItemCheckBoxStyle();
            _privateStyle.ListItemHeaderStyle = GetListItemHeaderStyle();
            _privateStyle.ListItemLabelStyle = GetListItemLabelStyle();
            _privateStyle.ListItemPictureLabelStyle = GetListItemPictureLabelStyle();
            _privateStyle.SmartTimePickerStyle = GetSmartTimePickerStyle();
            _privateStyle.TabControlStyle = GetTabControlStyle();
            _privateStyle.Textboxstyle = GetTextBoxStyle();
            _privateStyle.ListItemTextStyle = GetListItemTextStyle();
            _privateStyle.ListItemPictureStyle = GetListItemPictureStyle();
        }

        private static ListItemPictureStyle GetListItemPictureStyle() {
            ListItemPictureStyle style = new ListItemPictureStyle();
            // Normal and pressed states share a single background instance through the chained
            // assignment, so changing one later changes both.
            style.NormalBackground = style.PressedBackground = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 1, 1, designTimeDPI);
            style.NormalMargin = Margin.Empty;
            // Only the pressed state gets an inset; the normal state uses Margin.Empty.
            style.PressedMargin = new Margin(10, designTimeDPI);
            // Both states share one default border.
            style.NormalBorder = style.PressedBorder = new BorderStyle();
            return style;
        }

        private static ListItemTextStyle GetListItemTextStyle() {
            ListItemTextStyle style = new ListItemTextStyle();
            // Black background with white text and a 4 margin; unlike most builders, this
            // TextStyle is given no alignment.
            style.BackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 20, 10, designTimeDPI);
            style.Border = new BorderStyle();
            style.TextStyle = new TextStyle(new Margin(4, designTimeDPI), ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White), TextCase.NotSpecified);
            return style;
        }

        private static Textboxstyle GetTextBoxStyle() {
            Textboxstyle style = new Textboxstyle();
            style.BackColor = Color.LightGray;
            style.Border = new BorderStyle();
            // The chained assignment gives all eight edge and corner pieces the same empty
            // BackgroundStyle instance.
            style.UpperLeftCorner = style.UpperBorder = style.UpperRightCorner = style.RightBorder =
                style.LeftBorder = style.BottomLeftCorner = style.BottomRightCorner = style.BottomBorder = new BackgroundStyle();
            // Font size 13 is given without the density constant, as with every font here.
            style.Font = ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 13, FontStyle.Regular);
            style.ForeColor = Color.Black;
            return style;
        }

        private static TabControlStyle GetTabControlStyle() {
            TabControlStyle style = new TabControlStyle();

            style.SlidingBarBackground = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.LightGray), 10, 90, designTimeDPI);
            // The bar height is read from the background's PreferedHeight at this point, so it has
            // to follow the assignment above.
            style.SlidingBarHeight = style.SlidingBarBackground.PreferedHeight;
            style.SlidingBarIconMargin = new Margin(10, designTimeDPI);
            // The selected background uses the same size arguments as the normal bar and differs
            // only in colour.
            style.SlidingBarSelectionBackground = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.DarkGray), 10, 90, designTimeDPI);
            style.TabPageOverlayStyle = new TabPageOverlayStyle();
            style.TabPageOverlayStyle.OverlayAlpha = 100;
            style.TabPageOverlayStyle.OverlayColor = Color.Blue;
            // Overlay text is drawn in lower case at the top centre with no margin.
            style.TabPageOverlayStyle.OverlayTextStyle =
                new TextStyle(Margin.Empty, Alignment.TopCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 14, FontStyle.Regular),
                    ResourceManager.Instance.CreateBrush(Color.White), TextCase.LowerCase);

            return style;
        }

        private static SmartTimePickerStyle GetSmartTimePickerStyle() {
            SmartTimePickerStyle style = new SmartTimePickerStyle();
            // The time picker carries its own ListItemLabelStyle instead of reusing the list label
            // style from GetListItemLabelStyle.
            style.ListItemLabelStyle = new ListItemLabelStyle();

            // Normal and pressed backgrounds are built with identical arguments, while the
            // selected one changes only the brush colour.
            style.ListItemLabelStyle.BackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 10, 106, designTimeDPI);
            style.ListItemLabelStyle.BackgroundStylePressed = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 10, 106, designTimeDPI);
            style.ListItemLabelStyle.BackgroundStyleSelected = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Blue), 10, 106, designTimeDPI);

            // All three border states share one BorderStyle wrapping a white solid pen of width 2.
            style.ListItemLabelStyle.Border = style.ListItemLabelStyle.BorderPressed = style.ListItemLabelStyle.BorderSelected =
                new BorderStyle(ResourceManager.Instance.CreatePen(Color.White, 2, DashStyle.Solid, designTimeDPI));

            // Primary text is size 20 and secondary text size 8, both centred in white with a 4
            // margin.
            style.ListItemLabelStyle.PrimaryTextStyle =
                style.ListItemLabelStyle.PrimaryTextStyleSelected =
                new TextStyle(new Margin(4, designTimeDPI), Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 20, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White));
            style.ListItemLabelStyle.SecondaryTextStyle =
                 style.ListItemLabelStyle.SecondaryTextStyleSelected =
                new TextStyle(new Margin(4, designTimeDPI), Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 8, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White));

            // Pressed text keeps the same fonts and colour but widens the margin from 4 to 20.
            style.ListItemLabelStyle.PrimaryTextStylePressed =
                style.ListItemLabelStyle.PrimaryTextStyleSelected =
                new TextStyle(new Margin(20, designTimeDPI), Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 20, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White));
            style.ListItemLabelStyle.SecondaryTextStylePressed =
                style.ListItemLabelStyle.SecondaryTextStyleSelected =
                new TextStyle(new Margin(20, designTimeDPI), Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 8, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White));

            // Height is read from the normal background, which matches the other two states
            // because they use the same size arguments.
            style.ListItemLabelStyle.Height = style.ListItemLabelStyle.BackgroundStyle.PreferedHeight;

            // Plain colours here, unlike the brush-based styles above.
            style.BackColor = Color.Black;
            style.TextColor = Color.White;


            return style;
        }

        private static ListItemPictureLabelStyle GetListItemPictureLabelStyle() {
            ListItemPictureLabelStyle style = new ListItemPictureLabelStyle();
            // Only the picture margin is set; every other member keeps whatever the
            // ListItemPictureLabelStyle constructor gives it.
            style.PictureMargin = new Margin(10, designTimeDPI);
            return style;
        }

        private static ListItemCheckBoxStyle GetListItemCheckBoxStyle() {
            ListItemCheckBoxStyle style = new ListItemCheckBoxStyle();
            // Images are looked up in the recorded assembly by manifest resource name, so renaming
            // or moving the PNG files requires changing these strings to match.
            style.Checkbox = new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.checkBox.png", true, designTimeDPI), ImageStyleType.Stretched);
            style.CheckboxTicked = new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.checkBoxTicked.png", true, designTimeDPI), ImageStyleType.Stretched);
            // Checked and unchecked states share a single margin instance of 10.
            style.CheckboxMargin = style.CheckboxTickedMargin = new Margin(10, designTimeDPI);
            return style;
        }

        /// <summary>
        /// Returns the Style for label controls
        /// </summary>
        /// <returns></returns>
        public static LabelStyle GetLabelStyle() {
            // Each call returns a new object with new brushes and fonts, so a caller may edit the
            // result without touching the cached UIStyle.
            return new LabelStyle() {
                TextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 9, FontStyle.Regular),
                    ResourceManager.Instance.CreateBrush(Color.White)),
                BackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 1, 1, designTimeDPI),
                BorderStyle = new BorderStyle()
            };
        }

        /// <summary>
        /// Returns the style for header controls
        /// </summary>
        /// <returns></returns>
        public static HeaderStyle GetHeaderStyle() {
            // White lower-case text aligned middle left over a black background; the border is
            // left at its default constructor.
            return new HeaderStyle() {
                BorderStyle = new BorderStyle(),
                HeaderBackground = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 1, 80, designTimeDPI),
                TextStyle = new TextStyle(Margin.Empty, Alignment.MiddleLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 20, FontStyle.Regular),
                    ResourceManager.Instance.CreateBrush(Color.White), TextCase.LowerCase),
            };
        }
        /// <summary>
        /// Returns the style for listbox items
        /// </summary>
        /// <returns></returns>
        public static ListItemLabelStyle GetListItemLabelStyle() {
            // Label items vary by state only in text margin (4 normal, 8 pressed, 20 selected) and
            // in text colour, which turns blue when selected.
            ListItemLabelStyle style = new ListItemLabelStyle();
            // All three states share one background instance, so the item's size does not change
            // between states.
            style.BackgroundStyle = style.BackgroundStyleSelected = style.BackgroundStylePressed = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 100, 80, designTimeDPI);
            // All three border states share one default BorderStyle.
            style.Border = style.BorderPressed = style.BorderSelected = new BorderStyle();
            style.PrimaryTextStyle = new TextStyle(new Margin(4, designTimeDPI), Alignment.TopLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 13, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White));
            style.SecondaryTextStyle = new TextStyle(new Margin(4, designTimeDPI), Alignment.BottomLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 8, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.LightGray));
            style.PrimaryTextStylePressed = new TextStyle(new Margin(8, designTimeDPI), Alignment.TopLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 13, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White));
            style.SecondaryTextStylePressed = new TextStyle(new Margin(8, designTimeDPI), Alignment.BottomLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 8, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.LightGray));

            style.PrimaryTextStyleSelected = new TextStyle(new Margin(20, designTimeDPI), Alignment.TopLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 13, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.Blue));
            style.SecondaryTextStyleSelected = new TextStyle(new Margin(20, designTimeDPI), Alignment.BottomLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 8, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.LightBlue));

            // Height must be set after BackgroundStyle, since it reads that background's
            // PreferedHeight.
            style.Height = style.BackgroundStyle.PreferedHeight;

            return style;
        }
        /// <summary>
        /// Returns the style for listbox headers
        /// </summary>
        /// <returns></returns>
        public static ListItemHeaderStyle GetListItemHeaderStyle() {
            // SmartListItemHeader returns this style's Height as its Size, and its ChangeStyle
            // compares old and new Height to decide whether to pass true to Invalidate.
            ListItemHeaderStyle style = new ListItemHeaderStyle();

            style.BackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 100, 80, designTimeDPI);
            // The four boolean arguments pick which sides get the white dashed pen of width 1.
            style.Border = new BorderStyle(false, true, false, true, ResourceManager.Instance.CreatePen(Color.White, 1, DashStyle.Dash, designTimeDPI));
            // Set after BackgroundStyle because it reads that background's PreferedHeight;
            // swapping this style for one with a different Height makes a header pass true to
            // Invalidate.
            style.Height = style.BackgroundStyle.PreferedHeight;

            // Header text is drawn in lower case regardless of the text a header is given.
            style.TextStyle = new TextStyle(new Margin(10, designTimeDPI), Alignment.TopLeft, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 20, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White), TextCase.LowerCase);
            return style;
        }
        /// <summary>
        /// Returns the listbox control style
        /// </summary>
        /// <returns></returns>
        public static ListStyle GetListStyle() {
            // Holds the list's scrolling and scroll-indicator settings as plain numbers, none of
            // them passed with the density constant.
            return new ListStyle() {
                ListBoxBackColor = Color.Black,
                Background = new BackgroundStyle(),
                BouncingDuration = 200,
                ClickThreshold = 15,
                DampingConstant = 22,
                MaxFlickTime = 1000,
                MaxVelocity = 100,
                SnappingConstant = 2,
                SpringConstant = 100,
                ScrollIndicatorWidth = 4,
                ScrollIndicatorColor = Color.White,
                ShowScrollIndicator = true
            };
        }

        /// <summary>
        /// Returns the calendar control style
        /// </summary>
        /// <returns></returns>
        public static CalendarStyle GetCalendarStyle() {
            CalendarStyle style = new CalendarStyle();
            // Only the header background carries sizes other than 1 by 1; the cell backgrounds use
            // 1 by 1.
            style.HeaderBackground = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 20, 73, designTimeDPI);
            style.HeaderTextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 10, FontStyle.Regular),
                    ResourceManager.Instance.CreateBrush(Color.White));
            // The arrows get empty backgrounds from the parameterless constructor.
            style.LeftArrowNormal = new BackgroundStyle();
            style.RightArrowNormal = new BackgroundStyle();
            style.PrimaryCellBackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 1, 1, designTimeDPI);
            style.PrimaryCellTextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9, FontStyle.Regular),
                    ResourceManager.Instance.CreateBrush(Color.White));
            style.PrimarySelectedCellBackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Blue), 1, 1, designTimeDPI);
            // The selected cell reuses the normal cell's text style instance and changes only its
            // background to blue.
            style.PrimarySelectedCellTextStyle = style.PrimaryCellTextStyle;

            // Secondary cells share the primary cell background instance and differ only in text,
            // which is larger and light grey.
            style.SecondaryCellBackgroundStyle = style.PrimaryCellBackgroundStyle;
            style.SecondaryCellTextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 10, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.LightGray));

            // Both grids use white pens of width 4; the primary grid is solid and the secondary
            // grid is dashed.
            style.PrimaryGrid = ResourceManager.Instance.CreatePen(Color.White, 4, DashStyle.Solid, designTimeDPI);
            style.SecondaryGrid = ResourceManager.Instance.CreatePen(Color.White, 4, DashStyle.Dash, designTimeDPI);
            return style;
        }
        /// <summary>
        /// Returns the button style
        /// </summary>
        /// <returns></returns>
        public static ButtonStyle GetButtonStyle() {
            ButtonStyle style = new ButtonStyle();

            style.TextStyle = new TextStyle(new Margin(3, designTimeDPI), Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White));
            // White solid border of width 8, later reused for the pressed state.
            style.BorderNormal = new BorderStyle(ResourceManager.Instance.CreatePen(Color.White, 8, DashStyle.Solid, designTimeDPI));
            // Set to One, and each background list below receives exactly one entry.
            style.BackgroundType = ButtonBackgroundType.One;
            // Add is called on lists the ButtonStyle already holds, so a new ButtonStyle must
            // create them before this builder runs.
            style.BackgroundNormal.Add(new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Black), 120, 70, designTimeDPI));
            // The pressed state inverts the colours, with a white background here and black text
            // below, and keeps the same 120 and 70 size arguments.
            style.BackgroundPressed.Add(new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.White), 120, 70, designTimeDPI));
            style.TextStylePressed = new TextStyle(new Margin(3, designTimeDPI), Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.Black));

            // Pressed and normal states share the same BorderStyle instance.
            style.BorderPressed = style.BorderNormal;

            return style;
        }
    }
}
