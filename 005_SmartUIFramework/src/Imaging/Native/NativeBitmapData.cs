/*
 * Receives locked pixel info from LockBits; field order must match native layout.
 */
using System;

namespace SmartUIFramework.Imaging.Native
{
    public struct NativeBitmapData
    {
        public uint Width;
        public uint Height;
        /// <summary>
        /// Signed because rows may run bottom-up with a negative byte step.
        /// </summary>
        public int Stride;

        public PixelFormatID PixelFormat;

        public IntPtr Scan0;
        public IntPtr Reserved;
    }
}
