/*
 * Button background variants One and Three, numbered zero and one respectively.
 */
namespace SmartUIFramework.UI.Style.Controls
{
    public enum ButtonBackgroundType
    {
        One,
        Three
    }
}
