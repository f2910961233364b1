/*
 * A timed wait that changes nothing on each frame. When finished, it runs an optional callback,
 * posting it to the UI thread of the given control if Finish runs on another thread.
 */
using System;
using System.Windows.Forms;

namespace SmartUIFramework.Animations
{
    public class WaitAnim : Animation
    {
        Action callback;
        Control invokeOn;
        public WaitAnim(float duration, Action callback, Control invokeOn)
        {
            this.duration = duration;
            this.callback = callback;
            this.invokeOn = invokeOn;
        }

        public override void Animate(float elapsedSeconds)
        {
            
        }

        public override void Finish(bool applyValue)
        {
            base.Finish(applyValue);
            if (callback == null) return;
            // invokeOn is read whenever a callback is set, so it must be non-null in that case.
            if (invokeOn.InvokeRequired)
            {
                try
                {
                    invokeOn.BeginInvoke(callback);                    
                }
                catch { }
            }
            else
                callback.Invoke();
        }
    }
}
