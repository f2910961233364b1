/*
 * Chooses horizontal (zero) or vertical (one) direction for a gradient fill.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum GradientFillDirection
    {
        Horizontal,
        Vertical
    }
}
