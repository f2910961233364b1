/*
 * Runs a set of child animations on one shared clock, each starting at its own offset from the
 * timeline's start. Add records each child with its offset and grows the timeline's duration to
 * cover the latest end. On each tick, Animate starts every waiting child whose offset has passed
 * and then updates all children. Finish restarts the whole timeline when Loop is set, and
 * otherwise finishes it normally.
 */
using System.Collections.Generic;

namespace SmartUIFramework.Animations
{
    public class AnimationTimeline : Animation
    {
        /// <summary>
        /// Maps each child to its start offset in seconds; Dictionary.Add throws if the same
        /// animation is added twice.
        /// </summary>
        Dictionary<Animation, float> animations = new Dictionary<Animation, float>();

        public AnimationTimeline()
        { }

        public bool Loop { get; set; }

        public override void Animate(float elapsedSeconds)
        {
            foreach (KeyValuePair<Animation, float> value in animations)
            {
                if (value.Key.State == AnimationState.Waiting &&
                    value.Value <= this.elapsedSecondsSinceStart)
                {
                    // The child is reset with its value applied before it plays, so it starts from
                    // its start value.
                    value.Key.Reset(true);
                    value.Key.Play();
                }

                // Each child is updated on every tick, in whatever state it is in.
                value.Key.Update(elapsedSeconds);
            }
        }

        public override void Finish(bool applyValue)
        {
            if (this.Loop)
            {
                Reset(true);
                Play();
            }
            else
                base.Finish(applyValue); 
        }

        public override void Reset(bool applyValue)
        {
            foreach (KeyValuePair<Animation, float> value in animations)
            {
                // Children are reset without applying their values; the timeline then resets with
                // the caller's choice.
                value.Key.Reset(false);
            }

            base.Reset(applyValue);
        }

        public void Add(float delay, params Animation[] animations)
        {
            // Animations in one call run back to back: delay 1 with durations 2 and 3 gives
            // offsets 1 and 3 and a new duration of 6. The duration only ever grows.
            float newDuration = delay;

            for (int i = 0; i < animations.Length; i++)
            {
                this.animations.Add(animations[i], delay);
                delay += animations[i].duration;
                newDuration += animations[i].duration;
            }

            if (newDuration > this.duration)
                duration = newDuration;
        }
    }
}
