using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace SmartUIFramework
{
    /// <summary>
    /// Implements the main timing thread which is used to update active animations.
    /// </summary>
    public static class TimingManager
    {
        /// <summary>
        /// Used to explicity set the minimum milliseconds per frame.
        /// </summary>
        private static volatile int minTicks = 35;

        /// <summary>
        /// Minimum length of one frame in milliseconds; the default of 35 gives at most about 28
        /// ticks per second. A new value is picked up on the next frame.
        /// </summary>
        public static int MinFrameTicks
        {
            get { return TimingManager.minTicks; }
            set { TimingManager.minTicks = value; }
        }

        /// <summary>
        /// The underlying event.
        /// </summary>
        private static event EventHandler<TimingEventArgs> tick;

        private static bool initialized;

        public static bool Initialized
        {
            get { return initialized; }
            private set { initialized = value; }
        }
        private static Thread timingThread;
        /// <summary>
        /// Adding the first handler starts the timing thread, which needs ControlToInvokeOn to be
        /// set beforehand. Removing the last handler stops the thread.
        /// </summary>
        public static event EventHandler<TimingEventArgs> Tick
        {
            add
            {
                if (!Initialized)
                    Initialize();

                tick += value;
            }
            remove
            {
                tick -= value;
                if (tick == null)
                    Stop();
            }
        }
        /// <summary>
        /// Stops the Managed timing thread.
        /// </summary>
        public static void Stop()
        {
            if (Running)
            {
                // Clearing Running ends the thread loop after its current frame. Join waits at
                // most one second and then returns even if the thread is still running; the UI
                // thread does not wait, since the timing thread may be blocked in its Invoke.
                Initialized = Stopped = Running = false;
                if (ControlToInvokeOn == null || ControlToInvokeOn.InvokeRequired)
                    timingThread.Join(1000);
            }
        }

        /// <summary>
        /// Initializes the timing thread.
        /// </summary>
        public static void Initialize()
        {
            if (Initialized)
                return;

            // Checked before any state changes, so a failed call leaves the manager uninitialized
            // and can be tried again.
            if (ControlToInvokeOn == null)
                throw new ArgumentException("ControlToInvokeOn is null");

            Initialized = Running = true;
            timingThread = new Thread(timingThreadMethod);
            // A background thread, so a running timer does not keep the process alive on exit.
            timingThread.IsBackground = true;
            timingThread.Start();
        }

        /// <summary>
        /// Used for internal running state.
        /// </summary>
        private static volatile bool Running;
        /// <summary>
        /// Used for internal stopping state.
        /// </summary>
        private static volatile bool Stopped;

        /// <summary>
        /// Represents the entry point of the timing thread.
        /// </summary>
        private static void timingThreadMethod()
        {
            int tickCount = Environment.TickCount;

            int delay;
            int diff;
            TimingEventArgs args = new TimingEventArgs();
            args.ElapsedTicks = 0;
            // A thread that a later Initialize has replaced ends too.
            while (Running && timingThread == Thread.CurrentThread)
            {
                // The time since the previous frame, including the sleep; the first tick reports
                // close to 0. TickCount wraps, but the int subtraction still gives the right
                // difference across a wrap.
                args.ElapsedTicks = Environment.TickCount - tickCount;
                tickCount = Environment.TickCount;
                //Fire the event if there is anybody or anything that wants it...
                if (tick != null)
                {
                    try
                    {
                        // Handlers run on the UI thread by a blocking Invoke, so a busy UI thread
                        // also slows this loop. Exceptions from handlers are swallowed so the loop
                        // keeps running.
                        if (ControlToInvokeOn.InvokeRequired)
                            ControlToInvokeOn.Invoke(tick, new object[] { null, args });
                        else
                            tick(null, args);
                    }
                    catch { }
                }
                diff = Environment.TickCount - tickCount;
                // Sleeps only for what is left of the frame. If handlers took 10 ms with a 35 ms
                // minimum, it sleeps 25 ms; if they took longer than the minimum, the next frame
                // starts at once.
                delay = MinFrameTicks - diff;
                if (delay > 0)
                    Thread.Sleep(delay);
            }
            Stopped = true;
        }

        /// <summary>
        /// A control to invoke TimingManager ticks on...
        /// </summary>
        public static Control ControlToInvokeOn;
    }

    public class TimingEventArgs : EventArgs
    {
        int elapsedTicks = 0;

        public int ElapsedTicks
        {
            get { return elapsedTicks; }
            internal set
            {
                elapsedTicks = value;
                // Keeps the seconds value in step with the ticks value; 35 ms gives 0.035 s.
                ElapsedSeconds = value / 1000f;
            }
        }

        private float elapsedSeconds;

        public float ElapsedSeconds
        {
            get { return elapsedSeconds; }
            private set { elapsedSeconds = value; }
        }
    }
}
