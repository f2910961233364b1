/*
 * Background style: none, a brush fill or an image, numbered zero to two.
 */
namespace SmartUIFramework.UI.Style
{
    public enum BackgroundStyleType
    {
        None,
        Brush,
        Image
    }
}
