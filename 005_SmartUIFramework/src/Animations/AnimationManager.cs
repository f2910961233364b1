/*
 * Keeps a shared list of Animation objects and advances every one of them on each TimingManager
 * tick. Add hooks the tick handler the first time it is called, then appends the animation. The
 * handler calls Update with the elapsed seconds and drops any animation whose State has reached
 * Finished.
 */
using System;
using System.Collections.Generic;

namespace SmartUIFramework.Animations
{
    public static class AnimationManager
    {
        private static volatile bool initialized = false;
        private static volatile List<Animation> Animations = new List<Animation>();

        public static Animation Add(Animation anim)
        {
            Initialize();
            Animations.Add(anim);
            return anim;
        }

        private static void Initialize()
        {
            if (!initialized)
            {
                initialized = true;
                TimingManager.Tick += new EventHandler<TimingEventArgs>(TimingManager_Tick);
            }
        }

        static void TimingManager_Tick(object sender, TimingEventArgs e)
        {
            Animation current;
            // Walking from the end lets RemoveAt(i) drop an item without shifting the indexes
            // still to be visited.
            for (int i = Animations.Count - 1; i > -1; i--)
            {
                current = Animations[i];
                current.Update(e.ElapsedSeconds);
                if (current.State == AnimationState.Finished)
                {
                    try
                    {
                        Animations.RemoveAt(i);
                    }
                    catch
                    {
                    }
                }

            }
        }
    }
}
