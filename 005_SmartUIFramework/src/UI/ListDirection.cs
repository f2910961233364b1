/*
 * Lays a list out vertically (zero) or horizontally (one), with members named as declared.
 */
namespace SmartUIFramework.UI
{
    public enum ListDirection
    {
        Vertical,
        Horzontal
    }
}
