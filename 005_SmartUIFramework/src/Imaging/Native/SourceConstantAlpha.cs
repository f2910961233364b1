/*
 * Byte constant alpha for BlendFunction; any value from zero to 255 can be cast in.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum SourceConstantAlpha : byte
    {
        Opaque = 0xFF,
        Transparent = 0x00,
    }
}
