/*
 * Abstract base for style types, such as the argument of SmartControl.ChangeStyle.
 */
namespace SmartUIFramework.UI.Style
{
    public abstract class ElementStyle
    {
        protected ElementStyle() { }
    }
}
