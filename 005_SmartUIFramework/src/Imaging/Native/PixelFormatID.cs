/*
 * Pixel format identifiers carried in NativeBitmapData and passed to LockBits to request a layout.
 * The numeric values must match the native constants exactly, since they cross the COM boundary
 * unchanged. Members such as PixelFormatIndexed, PixelFormatAlpha and PixelFormatGDI are
 * flag-style values rather than complete formats.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum PixelFormatID
    {
        PixelFormat16bppARGB1555 = 397319,
        PixelFormat16bppRGB555 = 135173,
        PixelFormat16bppRGB565 = 135174,
        PixelFormat1bppIndexed = 196865,
        PixelFormat24bppRGB = 137224,
        PixelFormat32bppARGB = 2498570,
        PixelFormat32bppPARGB = 925707,
        PixelFormat32bppRGB = 139273,
        PixelFormat48bppRGB = 1060876,
        PixelFormat4bppIndexed = 197634,
        PixelFormat64bppARGB = 3424269,
        PixelFormat64bppPARGB = 1851406,
        PixelFormat8bppIndexed = 198659,
        PixelFormatAlpha = 262144,
        PixelFormatCanonical = 2097152,
        /// <summary>
        /// PixelFormatDontCare and PixelFormatUndefined share zero, so converting zero back to a
        /// name may return either.
        /// </summary>
        PixelFormatDontCare = 0,
        PixelFormatExtended = 1048576,
        PixelFormatGDI = 131072,
        PixelFormatIndexed = 65536,
        PixelFormatMax = 15,
        PixelFormatPAlpha = 524288,
        PixelFormatUndefined = 0
    }
}
