using System;
using System.Windows.Forms;
using SmartUIFramework.Animations;


namespace SmartUIFramework.Animations
{
    /// <summary>
    /// Base implementation of a numeric animation that animates a float value from a start value to an end value.
    /// </summary>
    public abstract class NumericAnimation : Animation
    {
        /// <summary>
        /// Delegate that is used when updating the control within the UI thread
        /// </summary>
        protected Action<float> applyValueDelegate;

        /// <summary>
        /// Function that applies the current value  to the property
        /// </summary>
        /// <param name="value">Value to apply</param>
        public abstract void ApplyValue(float value);

        /// <summary>
        /// Fixed at construction. To animate to a new target, create a new instance.
        /// </summary>
        float startValue;
        float endValue;

        /// <summary>
        /// Creates a new instance of a numeric animation.
        /// </summary>
        /// <param name="startValue">The start value of the animation</param>
        /// <param name="endValue">The end value of the animation</param>
        /// <param name="duration">Render length of the animation in seconds</param>
        public NumericAnimation(float startValue, float endValue, float duration)
        {
            this.startValue = startValue;
            this.endValue = endValue;
            // In seconds. With a duration of zero, x in Animate is not finite for the one frame
            // before Finish applies the end value.
            this.duration = duration;

            // Bound once so subclasses can pass it to Control.Invoke and rerun ApplyValue on the
            // UI thread.
            this.applyValueDelegate = ApplyValue;
        }

        

        /// <summary>
        /// Interpolates between the start and the end value with smoothstep easing
        /// </summary>
        /// <param name="elapsedSeconds">Time elapsed since the last call</param>
        public override void Animate(float elapsedSeconds)
        {
            // timePassed / duration is from 0..1
            float x = this.elapsedSecondsSinceStart / this.duration;
            // Smoothstep 3x² - 2x³ eases both ends: 0.25 gives 0.15625 and 0.5 gives 0.5. For
            // example, start 0 and end 100 give 15.625 at x 0.25. x is not clamped, so an
            // overshooting last frame (x 1.2) gives 0.864 until Finish applies the end value.
            x = x * x * (3.0f - 2.0f * x);

            // Apply the interpolated value
            this.ApplyValue(this.startValue + (endValue - this.startValue) * x);
            
        }

        /// <summary>
        /// Will be called if the animation is completed or the user manually calls Stop().
        /// If applyValue is set to true the end value is applied to the underlying object.
        /// </summary>
        /// <param name="applyValue">If true, the end value will be applied</param>
        public override void Finish(bool applyValue)
        {
            // Finish(false) leaves the value where the last frame put it.
            if (applyValue)
                this.ApplyValue(this.endValue);

            base.Finish(applyValue);
        }

        /// <summary>
        /// Resets the animation and optionally applies the start value.
        /// </summary>
        /// <param name="applyValue">If true, the start value will be applied</param>
        public override void Reset(bool applyValue)
        {
            // The state is reset first, then the start value is applied.
            base.Reset(applyValue);

            if (applyValue)
                this.ApplyValue(this.startValue);
        }
    }
}
