/*
 * Declares P/Invoke signatures for GDI and window functions exported by coredll.dll, the Windows
 * CE system library, plus two constants passed to them. A caller gets a device context from GetDC
 * or GetWindowDC, draws into it with BitBlt, AlphaBlend, GradientFill or DrawText, and hands it
 * back with ReleaseDC. GDI objects put into a context with SelectObject are freed with
 * DeleteObject.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    public class NativeFunctions
    {
        /// <summary>
        /// Raster operation passed as dwRop to BitBlt so that source pixels are copied unchanged to
        /// the destination.
        /// </summary>
        public const int SRCCOPY = 0x00CC0020;
        /// <summary>
        /// BlendOp value for the BlendFunction given to AlphaBlend: the source is blended over the
        /// destination.
        /// </summary>
        public const byte AC_SRC_OVER = 0;

        #region "Coredll.dll"
        /// <summary>
        /// AlphaBlend Function
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int AlphaBlend(
            IntPtr hdcDest, int xDest, int yDest, int cxDest, int cyDest, 
            IntPtr hdcSrc, int xSrc, int ySrc, int cxSrc, int cySrc, 
            BlendFunction blendFunction);

        /// <summary>
        /// GradientFill Function
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern bool GradientFill
        (
            IntPtr hdc,
            TRIVERTEX[] pVertex,
            UInt32 dwNumVertex,
            GRADIENT_RECT[] pMesh,
            UInt32 dwNumMesh,
            UInt32 dwMode
        );

        /// <summary>
        /// BitBlt Function
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern bool BitBlt(
            IntPtr hdcDest,
            int nXDest,
            int nYDest,
            int nWidth,
            int nHeight,
            IntPtr hdcSrc,
            int nXSrc,
            int nYSrc,
            int dwRop);

        /// <summary>
        /// GetDC Function
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        /// <summary>
        /// GetWindowDC Function
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        /// <summary>
        /// ReleaseDC Function
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Fills the RECT with the whole window's bounds in screen coordinates and returns false on
        /// failure.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT windowRect);

        /// <summary>
        /// The client rectangle starts at (0,0), so its right and bottom are the client width and
        /// height.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, out RECT clientRect);

        /// <summary>
        /// DrawText writes into the RECT passed by ref, so the call can hand back a changed
        /// rectangle.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int DrawText(IntPtr hdc, string lpstr, int ncount, ref RECT lprect, int wformat);

        /// <summary>
        /// Returns the object that was selected before, which is put back before the new object is
        /// deleted.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hobject);

        [DllImport("coredll.dll")]
        public static extern bool DeleteObject(IntPtr hobject);
        

        #endregion
    }

    
}
