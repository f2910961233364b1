/*
 * Blend operation byte; source-over is the only operation defined here.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum BlendOperation : byte
    {
        AC_SRC_OVER = 0x00,
    }
}
