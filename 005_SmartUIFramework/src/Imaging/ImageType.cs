/*
 * Categorizes images as standard, alpha-blended or icon, numbered zero through two.
 */
namespace SmartUIFramework.Imaging
{
    public enum ImageType
    {
        Standard,
        AlphaImage,
        Icon
    }
}
