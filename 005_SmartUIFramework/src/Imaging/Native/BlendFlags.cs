/*
 * Blend flags byte whose only defined value, Zero, fills BlendFunction's flags field.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum BlendFlags : byte
    {
        Zero = 0X00
    }
}
