using System;
using System.Runtime.InteropServices;

namespace SmartFramework.Phone.Radios
{
    /// <summary>
    /// Snapshot of a native radio_dev_t, read once when constructed. Later changes to the native
    /// state are not reflected.
    /// </summary>
    public class RadioDevice
    {
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a> 
        /// </summary>
        private const int DESIRED_OFFSET = 12;
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a> 
        /// </summary>
        private const int DEV_NAME_PTR_OFFSET = 0;
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a>
        /// </summary>
        private const int DISP_NAME_PTR_OFFSET = 4;
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a>
        /// </summary>
        private const int NEXT_OFFSET = 20;
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a>
        /// </summary>
        private const int STATE_OFFSET = 8;
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a>
        /// </summary>
        private const int TYPE_OFFSET = 16;
        /// <summary>
        /// Only the pointer constructor fills these. The protected constructor leaves them at their
        /// defaults for subclasses to set.
        /// </summary>
        private bool actualState;
        private bool desiredState;
        private string deviceName;
        private string displayName;
        private IntPtr nextDevice;
        private RadioDeviceType type;

        #region Defaults
        /// <summary>
        /// Pointer to <see cref="RadioDevice"/> in memory
        /// </summary>
        internal IntPtr Pointer { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioDevice"/> class and associates it with
        /// a in memory <see cref="RadioDevice"/> object.
        /// </summary>
        internal RadioDevice(IntPtr devicePointer)
        {
            // Each read copies one 4-byte int. The offsets assume 4-byte pointers and ints: device
            // name pointer 0, display name pointer 4, state 8, desired 12, type 16, next 20.
            // ToInt32 requires a 32-bit address.
            int[] buf = new int[1];

            Pointer = devicePointer;

            // State
            Marshal.Copy(new IntPtr(Pointer.ToInt32() + STATE_OFFSET), buf, 0, 1);
            // Any nonzero value counts as on, not just 1.
            ActualState = !(buf[0] == 0);

            //Desired State
            Marshal.Copy(new IntPtr(Pointer.ToInt32() + DESIRED_OFFSET), buf, 0, 1);
            DesiredSate = !(buf[0] == 0);

            // Next Device
            Marshal.Copy(new IntPtr(Pointer.ToInt32() + NEXT_OFFSET), buf, 0, 1);
            // Kept as a raw address and not followed here.
            NextDevice = new IntPtr(buf[0]);

            // Type
            Marshal.Copy(new IntPtr(Pointer.ToInt32() + TYPE_OFFSET), buf, 0, 1);
            // The cast does not check that the value is a defined RadioDeviceType member.
            DeviceType = (RadioDeviceType) buf[0];
            
            // Device Name
            Marshal.Copy(new IntPtr(Pointer.ToInt32()), buf, 0, 1);
            // The field holds a pointer to a null-terminated UTF-16 string, which is copied into a
            // managed string.
            DeviceName = Marshal.PtrToStringUni(new IntPtr(buf[0]));
            
            // Display Name
            Marshal.Copy(new IntPtr(Pointer.ToInt32() + DISP_NAME_PTR_OFFSET), buf, 0, 1);
            DisplayName = Marshal.PtrToStringUni(new IntPtr(buf[0]));
        }

        /// <summary>
        /// Protected to ensure only subclasses can access this method.
        /// </summary>
        protected RadioDevice()
        {
        }
        #endregion

        #region Imported From Struct
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a> 
        /// </summary>
        public bool ActualState 
        { 
            get { return actualState; } 
            protected set { actualState = value; } 
        }
        
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a> 
        /// </summary>
        public bool DesiredSate 
        {
            get { return desiredState; }
            protected set { desiredState = value; }
        }
        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a>
        /// </summary>
        public string DeviceName 
        {
            get { return deviceName; }
            protected set { deviceName = value; }
        }

        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a> *
        /// </summary>
        public string DisplayName 
        {
            get { return displayName; }
            protected set { displayName = value; }
        }

        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a> *
        /// </summary>
        internal virtual IntPtr NextDevice 
        {
            get { return nextDevice; } 
            private set { nextDevice = value; }
        }

        /// <summary>
        /// From <strong>radio_dev_t</strong> in
        /// <a href="http://msdn.microsoft.com/en-us/library/aa931310.aspx">radio_app.h</a> *
        /// </summary>
        public RadioDeviceType DeviceType 
        {
            get { return type; }
            protected set { type = value; } 
        }
        #endregion

		/// <summary>
		/// Returns a human readable string encapsulating
		/// properties of this instance.
		/// </summary>
        public override string ToString()
        {
            // Gives e.g. "Disp(Dev),Type;Actual:True,Desired:False".
            return String.Format("{0}({1}),{2};Actual:{3},Desired:{4}", DisplayName, DeviceName, DeviceType, ActualState, DesiredSate);
        }
    }
}
