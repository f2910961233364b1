/*
 * Byte flag marking a source bitmap as carrying per-pixel alpha for blending.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum AlphaFormat : byte
    {
        AC_SRC_ALPHA = 0x01,
    }
}
