/*
 * Puts the device into suspend, reset or off through SetSystemPowerState, choosing the state by
 * its flag and passing POWER_FORCE. Any nonzero return is thrown as a Win32Exception carrying that
 * code.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SmartFramework.Phone
{
    /// <summary>
    /// Puts the device to sleep, resets or switches it off through the power manager.
    /// </summary>
    public static class PowerManagement
    {
        [DllImport("coredll.dll")]
        static extern int SetSystemPowerState(string systemState, int stateFlags, int options);

        const int POWER_STATE_OFF = 0x00020000;
        const int POWER_STATE_SUSPEND = 0x00200000;
        const int POWER_STATE_RESET = 0x00800000;
        const int POWER_FORCE = 0x00001000;

        public static void Suspend()
        {
            SetState(POWER_STATE_SUSPEND);
        }

        public static void SoftReset()
        {
            SetState(POWER_STATE_RESET);
        }

        public static void Shutdown()
        {
            SetState(POWER_STATE_OFF);
        }

        static void SetState(int state)
        {
            // The null state name leaves the choice of state to the flag in state.
            int error = SetSystemPowerState(null, state, POWER_FORCE);
            if (error != 0)
                throw new Win32Exception(error);
        }
    }
}
