/*
 * Lifecycle states of an animation; AnimationManager removes an animation once it is Finished.
 */
namespace SmartUIFramework.Animations
{
    public enum AnimationState
    {
        Waiting,
        Runnning,
        Finished
    }
}
