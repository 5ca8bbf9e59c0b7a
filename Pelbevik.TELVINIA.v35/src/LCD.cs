/*
 * Wraps a Windows CE display backlight and panel as a designer component. Brightness for battery
 * and AC power is set through properties that cache the level and send it to the backlight driver,
 * using a device handle opened and closed within each set call. Panel power is switched
 * separately, through a display escape on the screen device context. The registry readers return
 * the driver's stored dim levels, while the public getters return only the cached fields.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Pelbevik.TELVINIA.v35
{
    /// <summary>
    /// Serves to control and configure the LCD Display
    /// </summary>
    public class LCD : System.ComponentModel.Component
    {
        #region DLLImports

        /// <summary>
        /// The native functions come from coredll, the Windows CE core library; SetLastError lets
        /// Marshal.GetLastWin32Error read a failure code after a call.
        /// </summary>
        [DllImport("CoreDll.DLL", SetLastError = true)]
        private static extern IntPtr CreateFile(
            string lpFileName, 
            uint dwDesiredAccess,
            uint dwShareMode, 
            IntPtr lpSecurityAttributes, 
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes, 
            IntPtr hTemplateFile);

        /// <summary>
        /// The input is declared as ref int, so the input buffer is a single 32-bit integer passed
        /// by address, and no output buffer is used.
        /// </summary>
        [DllImport("CoreDll.DLL", SetLastError = true)]
        private static extern bool DeviceIoControl(
            IntPtr hDevice, 
            uint dwIoControlCode, 
            ref int lpInBuffer, 
            uint nInBufferSize,
            IntPtr lpOutBuffer, 
            uint nOutBufferSize,
            ref uint lpBytesReturned, 
            IntPtr lpOverlapped);

        [DllImport("CoreDll.DLL", SetLastError = true)]
        private static extern bool CloseHandle(
            IntPtr hDevice);

        /// <summary>
        /// Sends cbInput bytes of the byte array to the display driver under the given escape code.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int ExtEscape(
            IntPtr hdc, 
            int nEscape, 
            int cbInput, 
            byte[] lpszInData,
            int cbOutput, 
            IntPtr lpszOutData);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr GetDC(IntPtr wHwnd);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        #endregion

        #region internal constants

        /// <summary>
        /// Control codes for the backlight driver; of these, the class sends only BATTERY_SET and
        /// ACPOWER_SET.
        /// </summary>
        private readonly uint IOCTL_BB_BACKLIGHT_DIM_GETMAX = 0x3E8;
        private readonly uint IOCTL_BB_BACKLIGHT_DIM_BATTERY_SET = 0x3E9;
        private readonly uint IOCTL_BB_BACKLIGHT_DIM_BATTERY_QUERY = 0x3EA;
        private readonly uint IOCTL_BB_BACKLIGHT_DIM_ACPOWER_SET = 0x3EB;
        private readonly uint IOCTL_BB_BACKLIGHT_DIM_ACPOWER_QUERY = 0x3EC;
        /// <summary>
        /// CreateFile arguments: share read access and open the device only if it already exists.
        /// </summary>
        private readonly uint FILE_SHARE_READ = 0x00000001;
        private readonly uint OPEN_EXISTING = 3;
        private readonly uint FILE_ATTRIBUTE_NORMAL = 0x80;
        /// <summary>
        /// Escape code passed to ExtEscape by both PowerOff and PowerOn.
        /// </summary>
        private const int SETPOWERMANAGEMENT = 6147;

        #endregion

        /// <summary>
        /// Brightness level of the backlight
        /// </summary>
        public enum Brightness
        {
            /// <summary>
            /// Each value is the level number minus one, so the 16 levels map to driver values 0
            /// through 15; Levl10 is written as 0x9 but follows the same pattern.
            /// </summary>
            Levl01 = 0x00,
            Levl02 = 0x01,
            Levl03 = 0x02,
            Levl04 = 0x03,
            Levl05 = 0x04,
            Levl06 = 0x05,
            Levl07 = 0x06,
            Levl08 = 0x07,
            Levl09 = 0x08,
            Levl10 = 0x9,
            Levl11 = 0x0A,
            Levl12 = 0x0B,
            Levl13 = 0x0C,
            Levl14 = 0x0D,
            Levl15 = 0x0E,
            Levl16 = 0x0F
        }

        private enum VideoPowerState
        {
            VideoPowerOn = 0,
            VideoPowerStandBy = 1,
            VideoPowerSuspend = 2,
            VideoPowerOff = 3
        }

        private IContainer components = null;
        /// <summary>
        /// Backlight device handle; it is valid only between GetHandle and CloseHandle inside one
        /// set call and is not kept open between calls.
        /// </summary>
        private IntPtr nWMDevice;
        [System.ComponentModel.DefaultValue(8)]
        [System.ComponentModel.EditorBrowsable]
        private Brightness battbrightness = Brightness.Levl08;
        [System.ComponentModel.DefaultValue(8)]
        [System.ComponentModel.EditorBrowsable]
        private Brightness acbrightness = Brightness.Levl08;
        private static bool isVideoOff = false;

        /// <summary>
        /// Constructor for class LCD
        /// </summary>
        /// <returns>Returns an instance of LCD</returns>
        public LCD()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Instantiates a new LCD instance
        /// </summary>
        public LCD(System.ComponentModel.IContainer container)
        {
            // Adding the component to the container makes the container dispose it together with
            // the container's other components.
            container.Add(this);
            InitializeComponent();
        }

        private void GetHandle()
        {
            // Opens the stream device BKL1: with access 0; every set call reopens the device
            // through this method.
            this.nWMDevice = CreateFile("BKL1:", 0, FILE_SHARE_READ, IntPtr.Zero, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, IntPtr.Zero);
        }

        private void SetBrightness(int nLevel)
        {
            GetHandle();
            uint dwBytesReturned = 0;
            // Marshal.SizeOf of an int is 4, so the driver receives a 4-byte input holding the
            // level; for example, Levl08 arrives as 7.
            uint inBufferSize = (uint)Marshal.SizeOf(nLevel);
            // The result of DeviceIoControl is ignored; with no output buffer, dwBytesReturned is
            // there only to fill the signature.
            DeviceIoControl(this.nWMDevice, IOCTL_BB_BACKLIGHT_DIM_BATTERY_SET, ref nLevel, inBufferSize,
                IntPtr.Zero, 0, ref dwBytesReturned, IntPtr.Zero);
            // The handle is closed right after the send, so it never outlives the call.
            CloseHandle(this.nWMDevice);
        }

        private void SetACBrightness(int nLevel)
        {
            GetHandle();
            uint dwBytesReturned = 0;
            uint inBufferSize = (uint)Marshal.SizeOf(nLevel);
            // Same sequence as SetBrightness, but with the AC-power set code.
            DeviceIoControl(this.nWMDevice, IOCTL_BB_BACKLIGHT_DIM_ACPOWER_SET, ref nLevel, inBufferSize,
                IntPtr.Zero, 0, ref dwBytesReturned, IntPtr.Zero);
            CloseHandle(this.nWMDevice);
        }

        private int GetBrightness()
        {
            try
            {
                // Registry.GetValue returns the default 0 when the value name is missing, but null
                // when the key is absent; casting null to int throws, and the catch turns that, or
                // a non-integer value, into 0.
                return (int)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Drivers\BuiltIn\Backlight", "DimmLevelBattery", 0);
            }
            catch
            {
                return 0;
            }
        }

        private int GetACBrightness()
        {
            try
            {
                // Reads the AC-power value from the same key, with the same 0 fallback.
                return (int)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Drivers\BuiltIn\Backlight", "DimmLevelACPower", 0);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets the Brightness of the LCD Display
        /// </summary>
        public Brightness BattBrightness
        {
            get { return this.battbrightness; }
            set
            {
                // The field is updated before the driver call, so the getter reports the new level
                // even if the send fails; the empty catch discards any exception from the send.
                battbrightness = value;
                try
                {
                    SetBrightness((int)battbrightness);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets the AC Brightness of the LCD Display
        /// </summary>
        /// <remarks>The AC Brightness is used when the unit is coupled using the Cradle
        /// </remarks>
        public Brightness ACBrightness
        {
            get { return this.acbrightness; }
            set
            {
                // As with BattBrightness, the cached value changes before the send, and send
                // errors are swallowed.
                acbrightness = value;
                try
                {
                    SetACBrightness((int)acbrightness);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Switches the LCD Panel off
        /// </summary>
        public void PowerOff()
        {
            // GetDC with a zero window handle returns the device context for the whole screen; it
            // is released after the escape.
            IntPtr hdc = GetDC(IntPtr.Zero);
            byte[] bInBuffer = new byte[13] 
				{ 
					0x0C,0x00,0x00,0x00,
					0x01,0x00,0x00,0x00,
					0x04,0x00,0x00,0x00,
					0x00
				};
            // Only the first 12 of the 13 buffer bytes are passed as input; the PowerOn buffer
            // differs from this one only in the byte at index 8.
            ExtEscape(hdc, SETPOWERMANAGEMENT, 12, bInBuffer, 0, IntPtr.Zero);
            ReleaseDC(IntPtr.Zero, hdc);
        }

        /// <summary>
        /// Switches the LCD Panel on
        /// </summary>
        public void PowerOn()
        {
            // Same call pattern as PowerOff: get the screen DC, send one escape, release the DC.
            IntPtr hdc = GetDC(IntPtr.Zero);
            byte[] bInBuffer = new byte[13] 
				{ 
					0x0C,0x00,0x00,0x00,
					0x01,0x00,0x00,0x00,
					0x01,0x00,0x00,0x00,
					0x00
				};
            ExtEscape(hdc, SETPOWERMANAGEMENT, 12, bInBuffer, 0, IntPtr.Zero);
            ReleaseDC(IntPtr.Zero, hdc);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the container's components are disposed here, because no backlight handle or
            // screen DC is held between calls.
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
