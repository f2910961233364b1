/*
 * Haptic feedback modes Always, Partly, Never and MakeSound, numbered zero through three.
 */
namespace SmartUIFramework.UI.Style
{
    public enum HapticFeedback
    {
        Always,
        Partly,
        Never,
        MakeSound
    }
}
