/*
 * Lays out in sequence the image information that IImage.GetImageInfo fills, so the field order
 * must follow the native struct.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    /// <summary>
    /// What IImage.GetImageInfo reports of an image.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ImageInfo
    {
        public Guid RawDataFormat;
        public PixelFormatID PixelFormat;
        public uint Width;
        public uint Height;
        public uint TileWidth;
        public uint TileHeight;
        /// <summary>
        /// Resolution in dots per inch, horizontal then vertical.
        /// </summary>
        public double Xdpi;
        public double Ydpi;
        public uint Flags;
    }
}
