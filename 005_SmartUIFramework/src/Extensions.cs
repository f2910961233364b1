/*
 * Extension helpers for WinForms geometry and hashing: turning mouse arguments and sizes into
 * points, scaling and shrinking rectangles, and rendering the SHA1 digest of a UTF-8 string as
 * lowercase hex.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SmartUIFramework.Imaging;
using System.Security.Cryptography;
using System.Text;

namespace SmartUIFramework
{
    /// <summary>
    /// Class with generic and framework-specific extensions and helpers
    /// </summary>
    public static class Extensions
    {
        public static Point Location(this MouseEventArgs args)
        {
            return new Point(args.X, args.Y);
        }

        public static Point ToPoint(this Size size)
        {
            return new Point(size.Width, size.Height);
        }

        public static SizeF ToSizeF(this Size size)
        {
            return new SizeF(size.Width, size.Height);
        }

        public static Point Multiply(this Point point, int factor)
        {
            return new Point(point.X * factor, point.Y * factor);
        }

        public static Rectangle Multiply(this Rectangle rect, float factor)
        {
            // Each value is multiplied and then truncated toward zero, so factor 1.5 turns
            // (3,3,5,5) into (4,4,7,7).
            return new Rectangle((int)(rect.X * factor), (int)(rect.Y * factor), (int)(rect.Width * factor), (int)(rect.Height * factor));
        }

        public static Rectangle ScaleDPI(this Rectangle rect, float designTimeDPI)
        {
            return rect.Multiply(ImagingHelper.Instance.GetDPIFactor(designTimeDPI));
        }

        public static Rectangle Shrink(this Rectangle rect, int amount)
        {
            // Every edge moves inward by amount, so width and height each lose twice amount;
            // (0,0,10,10) shrunk by 2 gives (2,2,6,6).
            return new Rectangle(rect.X + amount, rect.Y + amount, rect.Width - (2 * amount), rect.Height - (2 * amount));
        }

        public static RectangleF Shrink(this RectangleF rect, Margin padding)
        {
            return new RectangleF(rect.X + padding.Left, rect.Y + padding.Top, rect.Width - padding.Horizontal, rect.Height - padding.Vertical);
        }

		public static Rectangle Shrink(this Rectangle rect, Margin padding)
		{
			return new Rectangle(rect.X + padding.Left, rect.Y + padding.Top, rect.Width - padding.Horizontal, rect.Height - padding.Vertical);
		}

        /// <summary>
        /// Only the right and bottom edges move in; the origin stays where it is.
        /// </summary>
        public static Rectangle ShrinkBR(this Rectangle rect, int amount)
        {
            return new Rectangle(rect.X, rect.Y, rect.Width - amount, rect.Height - amount);
        }
		
        public static string ComputeHash(this SHA1 hasher, string value)
		{
			byte[] hash = hasher.ComputeHash(Encoding.UTF8.GetBytes(value));

			string s = "";

			// Each byte becomes two lowercase hex digits, with PadLeft turning 0x0A into "0a", so
			// a 20-byte SHA1 digest yields 40 characters.
			foreach (byte b in hash)
				s += Convert.ToString(b, 16).PadLeft(2, '0');

			return s;
		}
    }
}
