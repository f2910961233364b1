using System.Windows.Forms;

namespace SmartUIFramework.Animations
{
    /// <summary>
    /// Base class for all 2D animations
    /// </summary>
    public abstract class Animation
    {
        /// <summary>
        /// Starts as Waiting, and Update does nothing until Play is called.
        /// </summary>
        protected AnimationState state = AnimationState.Waiting;
        /// <summary>
        /// The current animation state
        /// </summary>
        public AnimationState State
        {
            get
            {
                return this.state;
            }
        }
        /// <summary>
        /// The time elapsed since the start of the animation
        /// </summary>
        protected internal float elapsedSecondsSinceStart;

        /// <summary>
        /// The duration of the animation
        /// </summary>
        protected internal float duration;

        /// <summary>
        /// Plays an aninmation from the current position to the target position
        /// </summary>
        /// <param name="elapsedSeconds">The time elapsed since the last frame</param>
        public abstract void Animate(float elapsedSeconds);

        /// <summary>
        /// Starts the animation after it previously has been paused or finished
        /// </summary>
        public virtual void Play()
        {
            // Does not clear the elapsed time. A finished animation played again without Reset
            // runs one frame and then finishes at once, because the elapsed time is already at or
            // past duration.
            state = AnimationState.Runnning;
        }

        /// <summary>
        /// Manual stop of an animation - should be avoided in favor of the Finish and Reset methods
        /// </summary>
        public virtual void Stop()
        {
            // Unlike Finish(true), this only changes the state and applies no end value.
            state = AnimationState.Finished;
        }

        /// <summary>
        /// Updates the animation and animates it if the underlying state is Running
        /// The state will be set to finished automatically if the specified duration ends
        /// </summary>
        /// <param name="elapsedSeconds">The time elapsed since the last update</param>
        public void Update(float elapsedSeconds)
        {
            if (state == AnimationState.Runnning)
            {
                // Added before Animate, so Animate sees the total time including this frame.
                this.elapsedSecondsSinceStart += elapsedSeconds;

                this.Animate(elapsedSeconds);

                // Checked after Animate, so the last frame can run past duration. Finish(true)
                // then applies the exact final value.
                if (this.elapsedSecondsSinceStart >= this.duration)
                    this.Finish(true);
            }
        }

        /// <summary>
        /// Will be called when the animation of the property has finished or the user manually called Stop
        /// Past the end of the duration the state will be set to AnimationState.Finished afterwards
        /// </summary>
        /// <param name="applyValue">Should the target value be applied or not</param>
        public virtual void Finish(bool applyValue = true)
        {
            state = AnimationState.Finished;
        }

        /// <summary>
        /// Resets the elapsed seconds since start, sets the state to waiting and resets the value
        /// </summary>
        /// <param name="applyValue">If true, the start value will be applied</param>
        public virtual void Reset(bool applyValue)
        {
            // Only the time and state are cleared here. Subclasses apply the start value.
            this.elapsedSecondsSinceStart = 0.0f;
            this.state = AnimationState.Waiting;
        }


    }
}
