/*
 * Builds the framework's default UIStyle once, on the first read of the UIStyle property, and
 * fills each control and list-item slot from a dedicated factory method. The factories make
 * brushes, pens, fonts and images through ResourceManager.Instance. Images are embedded resources
 * read from the executing assembly, which InitStyle stores before any factory runs. Sizes passed
 * to Margin, BackgroundStyle, LoadImage and CreatePen carry designTimeDPI with them. Several
 * factories assign one object to more than one property, so normal, pressed and selected states
 * often share a single instance, and some row heights come from the loaded background image
 * instead of a fixed number.
 */
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Controls;
using SmartUIFramework.UI.Style.ListItems;
using SmartUIFramework.UI.Style.Dialogs;
using SmartUIFramework.UI.Style.Controls.TabStyles;

namespace SmartUIFramework.UI.Style.Presets
{
    public static class SMFStyle
    {
        /// <summary>
        /// Passed with every margin, solid background, pen width and loaded image below, so those
        /// sizes are read against this DPI. Font sizes and the list physics values are not paired
        /// with it.
        /// </summary>
        private const int designTimeDPI = 192;

        #region Private

        /// <summary>
        /// Stays null until the first read of UIStyle and then holds the one shared instance that
        /// every later read returns.
        /// </summary>
        private static UIStyle _privateStyle;
        /// <summary>
        /// Set only by InitStyle. Each LoadImage call reads its embedded resource from this
        /// assembly.
        /// </summary>
        private static Assembly assembly;

        #endregion Private

        #region Public

        public static UIStyle UIStyle
        {
            get
            {
                // The style is built lazily. The first caller pays the cost of loading every image
                // and creating every resource, and later callers get the same object.
                if (_privateStyle == null)
                    InitStyle();

                return _privateStyle;
            }
        }

        #endregion
        #region Private Methods
        #region Init Style
        /// <summary>
        /// Builds a fresh UIStyle and assigns each slot from its factory, one at a time. A factory
        /// that throws, for example on a missing resource name, stops the build before
        /// _privateStyle is complete.
        /// </summary>
        private static void InitStyle()
        {
            // This must come first because the image-loading factories below pass this field to
            // LoadImage.
            assembly = Assembly.GetExecutingAssembly();
            _privateStyle = new UIStyle();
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
        #endregion

        #region Get Style Data

        /// <summary>
        /// The pressed state uses a gray brush and a 10-unit margin, while the normal state has an
        /// empty background and no margin.
        /// </summary>
        private static ListItems.ListItemPictureStyle GetListItemPictureStyle()
        {
            ListItems.ListItemPictureStyle style=new SmartUIFramework.UI.Style.ListItems.ListItemPictureStyle ();
            style.NormalMargin = Margin.Empty;
            style.NormalBackground = new BackgroundStyle();
            style.PressedBackground = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.Gray), 1, 1, designTimeDPI);
            style.PressedMargin = new Margin(10, designTimeDPI);
            // The chained assignment gives NormalBorder and PressedBorder the same BorderStyle
            // object, so changing one changes both. Of the four flags, only the fourth is true,
            // with a black 4-unit solid pen.
            style.NormalBorder = 
                style.PressedBorder = new BorderStyle(
                                        false,
                                        false,
                                        false,
                                        true,
                                        ResourceManager.Instance.CreatePen(Color.Black, 4f, DashStyle.Solid, SMFStyle.designTimeDPI));

            return style;
        }
        private static ListItems.ListItemTextStyle GetListItemTextStyle()
        {
            // A light gray brush background with a 4-unit text margin and a 9-point serif font.
            // The border is a default BorderStyle.
            return new ListItems.ListItemTextStyle()
            {
                BackgroundStyle = new BackgroundStyle(
                        ResourceManager.Instance.CreateBrush(Color.LightGray),
                        20,
                        10,
                        designTimeDPI),
                Border = new BorderStyle(),
                TextStyle = new TextStyle(new Margin(4, SMFStyle.designTimeDPI),
                        ResourceManager.Instance.CreateFont(System.Drawing.FontFamily.GenericSerif, 9f, FontStyle.Regular),
                        ResourceManager.Instance.CreateBrush(Color.Black),
                        TextCase.NotSpecified)
            };
        }
        private static Controls.Textboxstyle GetTextBoxStyle()
        {
            // A nine-piece frame made of four corners, four edges and a plain white fill. Every
            // image piece, corners included, is loaded as Tiled, and each resource name must match
            // an embedded file exactly or loading fails. The text font is set at 12 points and is
            // not scaled by DPI.
            return new Controls.Textboxstyle()
            {
                Border = new BorderStyle(),
                BottomBorder = new BackgroundStyle(new ImageStyle(
                                            ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxBottomCenter.png", false, designTimeDPI), ImageStyleType.Tiled)),
                BottomLeftCorner = new BackgroundStyle(
                                            new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxBottomLeft.png", false, designTimeDPI),ImageStyleType.Tiled)),
                BottomRightCorner = new BackgroundStyle(new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxBottomRight.png", false, designTimeDPI), ImageStyleType.Tiled)),
                LeftBorder = new BackgroundStyle(new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxMiddleLeft.png", false, designTimeDPI), ImageStyleType.Tiled)),
                RightBorder = new BackgroundStyle(new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxMiddleRight.png", false, designTimeDPI), ImageStyleType.Tiled)),
                UpperBorder = new BackgroundStyle(new ImageStyle( ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxTopMiddle.png", false, designTimeDPI), ImageStyleType.Tiled)),
                UpperLeftCorner = new BackgroundStyle(new ImageStyle( ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxTopLeft.png", false, designTimeDPI), ImageStyleType.Tiled)),
                UpperRightCorner = new BackgroundStyle(new ImageStyle( ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.textBoxTopRight.png", false, designTimeDPI), ImageStyleType.Tiled)),

                ForeColor = Color.Black,
                BackColor = Color.White,
                Font = ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 12, FontStyle.Regular)
            };

        }
        /// <summary>
        /// The sliding bar and its selection share the same size arguments and differ only in brush
        /// color.
        /// </summary>
        private static TabControlStyle GetTabControlStyle()
        {
            TabControlStyle style = new TabControlStyle();
            style.SlidingBarBackground = new BackgroundStyle(
                                                ResourceManager.Instance.CreateBrush(Color.LightGray),
                                                10,
                                                90,
                                                designTimeDPI);
            // The bar height is taken from the height the background reports for the size it was
            // created with, so changing those constructor arguments also changes the bar height.
            style.SlidingBarHeight = style.SlidingBarBackground.PreferedHeight;
            style.SlidingBarIconMargin = new Margin(10, designTimeDPI);
            style.SlidingBarSelectionBackground = new BackgroundStyle( ResourceManager.Instance.CreateBrush(Color.DarkGray),10,90,designTimeDPI );
            // The overlay is black at an alpha of 150, with white 14-point text aligned top
            // center.
            style.TabPageOverlayStyle = new UI.Style.Controls.TabStyles.TabPageOverlayStyle();
            style.TabPageOverlayStyle.OverlayAlpha = 150;
            style.TabPageOverlayStyle.OverlayColor = Color.Black;
            style.TabPageOverlayStyle.OverlayTextStyle = new TextStyle(Margin.Empty,
                        Alignment.TopCenter,
                        ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 14, FontStyle.Regular),
                        ResourceManager.Instance.CreateBrush(Color.White),
                        TextCase.NotSpecified);
            style.HapticFeedbackTime = 30;

            return style;
        }

        /// <summary>
        /// Builds a time picker whose rows use their own background images for the normal, pressed
        /// and selected states.
        /// </summary>
        private static SmartTimePickerStyle GetSmartTimePickerStyle()
        {
            SmartTimePickerStyle style = new SmartTimePickerStyle();
            style.ListItemLabelStyle = new ListItems.ListItemLabelStyle();
            style.ListItemLabelStyle.BackgroundStyle = new BackgroundStyle(
                new ImageStyle(ResourceManager.Instance.LoadImage(assembly,
                    "SmartUIFramework.Resources.datePickerItemBackground.png", false, designTimeDPI),
                    ImageStyleType.Tiled));
            style.ListItemLabelStyle.BackgroundStylePressed = new BackgroundStyle(
                new ImageStyle(ResourceManager.Instance.LoadImage(assembly,
                    "SmartUIFramework.Resources.datePickerItemBackgroundPressed.png", false, designTimeDPI),
                    ImageStyleType.Tiled));
            style.ListItemLabelStyle.BackgroundStyleSelected = new BackgroundStyle(
                new ImageStyle(ResourceManager.Instance.LoadImage(assembly,
                    "SmartUIFramework.Resources.datePickerItemBackgroundSelected.png", false, designTimeDPI),
                    ImageStyleType.Tiled));
            // One BorderStyle instance is shared by all three states. The same sharing applies to
            // the primary and secondary text styles below.
            style.ListItemLabelStyle.Border = style.ListItemLabelStyle.BorderPressed = style.ListItemLabelStyle.BorderSelected = new BorderStyle();
            // Primary text is 24-point centered. Secondary text, below it, is 8-point centered.
            // Both use a 4-unit margin.
            style.ListItemLabelStyle.PrimaryTextStyle = style.ListItemLabelStyle.PrimaryTextStylePressed = style.ListItemLabelStyle.PrimaryTextStyleSelected =
                new TextStyle(new Margin(4, designTimeDPI), Alignment.MiddleCenter,
                    ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 24f, FontStyle.Regular),
                    ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified);
            style.ListItemLabelStyle.SecondaryTextStyle = style.ListItemLabelStyle.SecondaryTextStylePressed = style.ListItemLabelStyle.SecondaryTextStyleSelected =
                new TextStyle(new Margin(4, designTimeDPI), Alignment.MiddleCenter,
                        ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 8f, FontStyle.Regular),
                        ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified);

            // The row height follows the loaded normal background image, so swapping that image
            // changes the row height. The image has to be loaded before this line runs.
            style.ListItemLabelStyle.Height = style.ListItemLabelStyle.BackgroundStyle.ImageBackground.Image.Height;

            return style;
        }

        private static UI.Style.ListItems.ListItemPictureLabelStyle GetListItemPictureLabelStyle()
        {
            // Only PictureMargin is set here. Every other property keeps the value the
            // ListItemPictureLabelStyle constructor gives it.
            return new UI.Style.ListItems.ListItemPictureLabelStyle()
            {
                PictureMargin = new Margin(10, designTimeDPI)
            };
        }

        private static UI.Style.ListItems.ListItemCheckBoxStyle GetListItemCheckBoxStyle()
        {
            UI.Style.ListItems.ListItemCheckBoxStyle style = new SmartUIFramework.UI.Style.ListItems.ListItemCheckBoxStyle();
            // The checkbox images are the only ones in this class loaded with true as the third
            // LoadImage argument. Both are Stretched.
            style.Checkbox = new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.checkBox.png", true, designTimeDPI), ImageStyleType.Stretched);
            style.CheckboxTicked = new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.checkBoxTicked.png", true, designTimeDPI), ImageStyleType.Stretched);
            // The unticked and ticked states share one 10-unit Margin instance.
            style.CheckboxMargin =
                style.CheckboxTickedMargin =
                new Margin(10, designTimeDPI);

            return style;
        }

        /// <summary>
        /// Centered 9-point sans-serif black text on a white brush background, with an empty margin
        /// and a default border.
        /// </summary>
        public static LabelStyle GetLabelStyle()
        {
            return new LabelStyle()
            {
                TextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter,
                        ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 9f, FontStyle.Regular),
                        ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified),
                BackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.White), 1, 1, designTimeDPI),
                BorderStyle = new BorderStyle()
            };
        }

        /// <summary>
        /// Uses the same headerBack.png resource as the calendar header, but here it is Tiled,
        /// while the calendar stretches it.
        /// </summary>
        public static HeaderStyle GetHeaderStyle()
        {
            return new HeaderStyle()
            {
                BorderStyle = new BorderStyle(),
                HeaderBackground = new BackgroundStyle(new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.headerBack.png", false, designTimeDPI), ImageStyleType.Tiled)),
                TextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 10f, FontStyle.Regular), ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified)
            };
        }

        /// <summary>
        /// Each of the three states gets its own background image, but the border and both text
        /// styles are single shared objects.
        /// </summary>
        public static ListItems.ListItemLabelStyle GetListItemLabelStyle()
        {
            ListItems.ListItemLabelStyle style = new SmartUIFramework.UI.Style.ListItems.ListItemLabelStyle();
            style.BackgroundStyle = new BackgroundStyle(
                                            new ImageStyle(ResourceManager.Instance.LoadImage(assembly,
                                                        "SmartUIFramework.Resources.SmartListItemLabel.png", false, designTimeDPI), ImageStyleType.Tiled));
            style.BackgroundStylePressed = new BackgroundStyle( new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.SmartListItemLabelPressed.png", false, designTimeDPI), ImageStyleType.Tiled));
            style.BackgroundStyleSelected = new BackgroundStyle( new ImageStyle( ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.SmartListItemLabelSelected.png", false, designTimeDPI), ImageStyleType.Tiled));

            style.Border =
                style.BorderPressed =
                style.BorderSelected =
                new BorderStyle();

            // Primary text sits at the top left and secondary text at the bottom left of the row,
            // both with a 4-unit margin.
            style.PrimaryTextStyle =
                style.PrimaryTextStylePressed =
                style.PrimaryTextStyleSelected =
                new TextStyle(new Margin(4, designTimeDPI), Alignment.TopLeft,
                        ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9f, FontStyle.Regular),
                        ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified);

            style.SecondaryTextStyle =
                style.SecondaryTextStylePressed =
                style.SecondaryTextStyleSelected =
                new TextStyle(new Margin(4, designTimeDPI), Alignment.BottomLeft,
                        ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 8f, FontStyle.Regular),
                        ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified);

            // As in the time picker, the row height is read from the normal background image after
            // that image is loaded.
            style.Height = style.BackgroundStyle.ImageBackground.Image.Height;
            style.HapticFeedbackTime = 30;

            return style;
        }

        public static ListItems.ListItemHeaderStyle GetListItemHeaderStyle()
        {
            ListItems.ListItemHeaderStyle style = new SmartUIFramework.UI.Style.ListItems.ListItemHeaderStyle();
            style.BackgroundStyle = new BackgroundStyle(
                                            new ImageStyle(ResourceManager.Instance.LoadImage(assembly,
                                                            "SmartUIFramework.Resources.smartListItemHeader.png", false, designTimeDPI), ImageStyleType.Tiled));
            style.Border = new BorderStyle();
            // This relies on BackgroundStyle being assigned just above. Moving this line earlier
            // would read an unset background.
            style.Height = style.BackgroundStyle.ImageBackground.Image.Height;
            style.TextStyle = new TextStyle(new Margin(4, designTimeDPI), Alignment.MiddleLeft,
                ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9f, FontStyle.Regular),
                ResourceManager.Instance.CreateBrush(Color.White), TextCase.NotSpecified);

            return style;
        }

        public static ListStyle GetListStyle()
        {
            // These scrolling and bounce settings are plain numbers with no DPI argument, and
            // ScrollIndicatorWidth is not paired with designTimeDPI.
            return new ListStyle()
            {
                ListBoxBackColor = Color.Gray,
                Background = new BackgroundStyle(),
                BouncingDuration = 200,
                ClickThreshold = 15,
                DampingConstant = 22f,
                MaxFlickTime = 1000,
                MaxVelocity = 100f,
                SnappingConstant = 2f,
                SpringConstant = 100f,
                ScrollIndicatorWidth = 4,
                ShowScrollIndicator = true,
                ScrollIndicatorColor = Color.DarkGray
            };
        }

        public static CalendarStyle GetCalendarStyle()
        {
            CalendarStyle style = new CalendarStyle();
            // The header image is Stretched here, while the standalone header style tiles it.
            style.HeaderBackground = new BackgroundStyle(new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.headerBack.png", false, designTimeDPI), ImageStyleType.Stretched));
            style.HeaderTextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter,
                            ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 10f, FontStyle.Regular), ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified);
            style.LeftArrowNormal = new BackgroundStyle(
                new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.arrowLeft.png", false, designTimeDPI), ImageStyleType.Stretched));
            style.RightArrowNormal = new BackgroundStyle(
                new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.arrowRight.png", false, designTimeDPI), ImageStyleType.Stretched));

            style.PrimaryCellBackgroundStyle = new BackgroundStyle();
            style.PrimaryCellTextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9f, FontStyle.Regular), ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified);
            style.PrimarySelectedCellBackgroundStyle = new BackgroundStyle(ResourceManager.Instance.CreateBrush(Color.LightGreen), 1, 1, designTimeDPI);
            // The selected cell reuses the primary cell's TextStyle object, so only the light
            // green background marks a selected day.
            style.PrimarySelectedCellTextStyle = style.PrimaryCellTextStyle;

            // Secondary cells share the primary cells' empty background object and differ only in
            // their 10-point dark gray text.
            style.SecondaryCellBackgroundStyle = style.PrimaryCellBackgroundStyle;
            style.SecondaryCellTextStyle = new TextStyle(Margin.Empty, Alignment.MiddleCenter, ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 10f, FontStyle.Regular), ResourceManager.Instance.CreateBrush(Color.DarkGray), TextCase.NotSpecified);

            // Both grids use 4-unit black pens and differ only in dash style, solid for the
            // primary grid and dashed for the secondary.
            style.PrimaryGrid = ResourceManager.Instance.CreatePen(Color.Black, 4f, DashStyle.Solid, designTimeDPI);
            style.SecondaryGrid = ResourceManager.Instance.CreatePen(Color.Black, 4f, DashStyle.Dash, designTimeDPI);

            style.HapticFeedbackTime = 30;

            return style;
        }

        /// <summary>
        /// Builds a three-part button background for each state and reuses the normal text style
        /// and border for the pressed state.
        /// </summary>
        public static ButtonStyle GetButtonStyle()
        {
            ButtonStyle buttonStyle = new ButtonStyle();
            buttonStyle.TextStyle = new TextStyle(new Margin(3, designTimeDPI), Alignment.MiddleCenter,
                    ResourceManager.Instance.CreateFont(FontFamily.GenericSerif, 9f, FontStyle.Regular),
                    ResourceManager.Instance.CreateBrush(Color.Black), TextCase.NotSpecified);
            buttonStyle.BorderNormal = new BorderStyle();

            // Three matches the three entries added to each list below in left, middle, right
            // order. The ends are Stretched and the middle is Tiled, so only the middle piece
            // repeats as the button grows wider.
            buttonStyle.BackgroundType = ButtonBackgroundType.Three;
            buttonStyle.BackgroundNormal.Add(
                new BackgroundStyle(
                    new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.buttonLeft.png", false, designTimeDPI), ImageStyleType.Stretched)
                    )
                );
            buttonStyle.BackgroundNormal.Add(
                new BackgroundStyle(
                    new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.buttonMiddle.png", false, designTimeDPI), ImageStyleType.Tiled)
                    )
                );
            buttonStyle.BackgroundNormal.Add(
                new BackgroundStyle(
                    new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.buttonRight.png", false, designTimeDPI), ImageStyleType.Stretched)
                    )
                );

            // The pressed list mirrors the normal list in the same order and image modes, so the
            // two lists can be read by the same index.
            buttonStyle.BackgroundPressed.Add(
                new BackgroundStyle(
                    new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.buttonPressedLeft.png", false, designTimeDPI), ImageStyleType.Stretched)
                    )
                );
            buttonStyle.BackgroundPressed.Add(
                new BackgroundStyle(
                    new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.buttonPressedMiddle.png", false, designTimeDPI), ImageStyleType.Tiled)
                    )
                );
            buttonStyle.BackgroundPressed.Add(
                new BackgroundStyle(
                    new ImageStyle(ResourceManager.Instance.LoadImage(assembly, "SmartUIFramework.Resources.buttonPressedRight.png", false, designTimeDPI), ImageStyleType.Stretched)
                    )
                );

            // The pressed state shares the normal TextStyle and BorderStyle instances, so editing
            // either one affects both states.
            buttonStyle.TextStylePressed = buttonStyle.TextStyle;
            buttonStyle.BorderPressed = buttonStyle.BorderNormal;
            // Set to the same 30 as the tab control, calendar and list item label presets.
            buttonStyle.HapticFeedbackTime = 30;

            return buttonStyle;
        }
        #endregion
        #endregion
    }
 }
