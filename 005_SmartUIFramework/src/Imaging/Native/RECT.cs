/*
 * A native rectangle stored by its four edges, with explicit conversions to and from
 * System.Drawing.Rectangle.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    /// <summary>
    /// Native rectangle given by its edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Right and Bottom are taken as far edges, so RECT(10, 20, 40, 60) becomes a Rectangle at
        /// (10, 20) of 30 x 40.
        /// </summary>
        public static explicit operator Rectangle(RECT rect)
        {
            return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        public static explicit operator RECT(Rectangle rect)
        {
            return new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }
    }
}
