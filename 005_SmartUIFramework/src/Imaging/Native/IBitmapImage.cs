/*
 * Imports a COM bitmap interface exposing size, pixel format and locked pixel access. Every method
 * returns a uint status code.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    /// <summary>
    /// With InterfaceIsIUnknown, declaration order fixes each method's vtable slot, so members must
    /// not be reordered or removed.
    /// </summary>
    [Guid("327ABDAA-072B-11D3-9D7B-0000F81EF32E")]
    [ComImport]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBitmapImage
    {
        uint GetSize(out Size size);

        uint GetPixelFormatID(out PixelFormatID pixelFormat);

        /// <summary>
        /// Lock flags take ImageLockMode values; the filled NativeBitmapData must go back to
        /// UnlockBits.
        /// </summary>
        uint LockBits(
            ref Rectangle rect, 
            uint flags,
            PixelFormatID pixelFormat, 
            out NativeBitmapData lockedBitmapData);

        uint UnlockBits(ref NativeBitmapData lockedBitmapData);

        uint GetPalette();

        uint SetPalette();
    }
}
