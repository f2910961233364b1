/*
 * Measures the size of text wrapped to a given width using GDI DrawText. It selects the font into
 * the Graphics device context and restores the old font afterwards.
 */
using System;
using System.Drawing;


namespace SmartUIFramework.Imaging.Native
{
    public static class StringHelper
    {
        private const int DTCALCRECT = 0x00000400;
        private const int DTWORDBREAK = 0x00000010;
        private const int DTEDITCONTROL = 0x00002000;

        public static SizeF MeasureString(Graphics gr, Font font, string text, int width)
        {
            // With DTCALCRECT, DrawText draws nothing and only extends the rectangle's bottom to
            // fit the text wrapped at this width. For example, three lines of a 16-pixel font give
            // a bottom of about 48.
            RECT rect = new RECT() { Left = 0, Right = width, Bottom = 1, Top = 0 };
            

            IntPtr dc = gr.GetHdc();
            int flags = DTWORDBREAK |  DTCALCRECT;
            IntPtr hFont = font.ToHfont();
            IntPtr hFontOld = NativeFunctions.SelectObject(dc, hFont);
            int res = NativeFunctions.DrawText(dc, text, text.Length, ref rect, flags);
            // The old font is restored before releasing the DC, and the font handle is freed.
            NativeFunctions.SelectObject(dc, hFontOld);
            NativeFunctions.DeleteObject(hFont);
            gr.ReleaseHdc(dc);            
            return new Size(rect.Right - rect.Left, rect.Bottom - rect.Top).ToSizeF();
        }
    }
}
