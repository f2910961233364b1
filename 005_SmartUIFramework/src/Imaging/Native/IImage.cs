/*
 * Imports a COM image interface for dimensions, info, flags, drawing and thumbnails, returning
 * uint status codes.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    [Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
    [ComImport]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IImage
    {
        uint GetPhysicalDimension(out SIZE size);

        uint GetImageInfo(out ImageInfo info);

        uint SetImageFlags(uint flags);

        /// <summary>
        /// Vtable slot follows declaration order; keep members in place. Draws the source rectangle
        /// onto the destination in the device context.
        /// </summary>
        uint Draw(IntPtr hdc, ref RECT dstRect, ref RECT srcRect);

        uint PushIntoSink();

        uint GetThumbnail(
            uint thumbWidth,
            uint thumbHeight,
            out IImage thumbImage);
    }
}
