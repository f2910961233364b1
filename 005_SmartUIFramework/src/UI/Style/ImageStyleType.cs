/*
 * Whether a style image is drawn stretched (zero) or tiled (one).
 */
namespace SmartUIFramework.UI.Style
{
    public enum ImageStyleType
    {
        Stretched = 0,
        Tiled = 1
    }
}
