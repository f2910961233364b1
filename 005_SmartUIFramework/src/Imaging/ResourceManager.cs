using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;

namespace SmartUIFramework.Imaging
{
    /// <summary>
    /// Loads embedded images scaled to the screen's DPI and hands out drawing resources. Brushes,
    /// fonts and pens are made once per set of arguments and shared.
    /// </summary>
    public class ResourceManager
    {
        private static ResourceManager _instance;

        public static ResourceManager Instance {
            get {
                if (_instance == null) _instance = new ResourceManager();
                return _instance;
            }
        }

        private readonly Dictionary<string, object> cache = new Dictionary<string, object>();

        private ResourceManager() {
        }

        private T Cached<T>(string key, Func<T> create) {
            lock (cache) {
                object value;
                if (!cache.TryGetValue(key, out value)) cache.Add(key, value = create());
                return (T)value;
            }
        }

        /// <summary>
        /// Loads the embedded PNG and scales it from its design-time DPI to the screen's. A Bitmap
        /// keeps the PNG's alpha channel, so one standard container serves with or without alpha.
        /// </summary>
        public ImageContainer LoadImage(Assembly assembly, string resourceName, bool alpha, float designTimeDPI) {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName)) {
                if (stream == null) throw new ArgumentException("No embedded resource '" + resourceName + "' in " + assembly.GetName().Name);
                using (Bitmap original = new Bitmap(stream)) {
                    float factor = ImagingHelper.Instance.GetDPIFactor(designTimeDPI);
                    Size size = new Size(Math.Max(1, (int)Math.Round(original.Width * factor)), Math.Max(1, (int)Math.Round(original.Height * factor)));
                    return new ImageContainer(new Bitmap(original, size));
                }
            }
        }

        public Brush CreateBrush(Color color) {
            return Cached<Brush>("brush" + color.ToArgb(), () => new SolidBrush(color));
        }

        public Font CreateFont(FontFamily family, float size, FontStyle style) {
            return Cached("font" + family.Name + size + style, () => new Font(family, size, style));
        }

        /// <summary>
        /// The width is given at the design-time DPI and scaled to the screen's.
        /// </summary>
        public Pen CreatePen(Color color, float width, DashStyle dashStyle, float designTimeDPI) {
            return Cached("pen" + color.ToArgb() + width + dashStyle + designTimeDPI, () =>
                new Pen(color, width * ImagingHelper.Instance.GetDPIFactor(designTimeDPI)) { DashStyle = dashStyle });
        }

        /// <summary>
        /// A 1 x 1 bitmap of the colour, to be stretched over an area. Shared and kept like the
        /// brushes: the measuring graphics draws on one, which must outlive it.
        /// </summary>
        public Bitmap CreateOneColorBitmap(Color color) {
            return Cached("bitmap" + color.ToArgb(), () => {
                Bitmap bitmap = new Bitmap(1, 1);
                bitmap.SetPixel(0, 0, color);
                return bitmap;
            });
        }
    }
}
