/*
 * Hosts a native camera inside this control: Open hands the control's window handle and its
 * rectangle from 0,0 to Width,Height to the native library. MediaSubType must be set before Open,
 * because only Open passes it on. The preview calls and CaptureStillImage then act on the opened
 * camera, and Close or the finalizer releases it. Flash, Resolution, WhiteBalance and Brightness
 * cache their value in a field and push it to the native side at once, so their getters return the
 * last requested value rather than one read back. Every wrapper treats a native result of 0 as
 * success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MediaSubTypes = Pelbevik.DSCamera.Camera.MediaSubTypes;

namespace Pelbevik.TELVINIA.v35
{
    public class DSCamera : UserControl
    {
        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraOpen2", SetLastError = true)]
        static extern int BBDSCameraOpen2(IntPtr hOwner, int left, int top, int right, int bottom, MediaSubTypes mediatype);

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraClose", SetLastError = true)]
        static extern int BBDSCameraClose();

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraStartPreview", SetLastError = true)]
        static extern int BBDSCameraStartPreview();

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraPausePreview", SetLastError = true)]
        static extern int BBDSCameraPausePreview();

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraStopPreview", SetLastError = true)]
        static extern int BBDSCameraStopPreview();

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetResolution", SetLastError = true)]
        static extern int BBDSCameraSetResolution(int nResolution);

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetFlash", SetLastError = true)]
        static extern int BBDSCameraSetFlash(bool bFlash);

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraCaptureStillImage", SetLastError = true)]
        static extern int BBDSCameraCaptureStillImage(StringBuilder bstrImgPath);

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetWhiteBalance", SetLastError = true)]
        static extern int BBDSCameraSetWhiteBalance(int nValue);

        [DllImportAttribute("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetBrightness", SetLastError = true)]
        static extern int BBDSCameraSetBrightness(int nValue);

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the last requested flash state, kept even when the native call fails.
        /// </summary>
        private bool isFlash;
        /// <summary>
        /// Holds the last value assigned through Resolution, kept even if the native call rejects
        /// it.
        /// </summary>
        private int res;
        /// <summary>
        /// Only BBDSCameraOpen2 receives this value, so it affects the camera only when it is set
        /// before Open.
        /// </summary>
        private MediaSubTypes mediasubtype;
        /// <summary>
        /// The token of the instance whose Open holds the shared native camera.
        /// </summary>
        private static object openedBy;
        private readonly object token = new object();

        /// <summary>
        /// This does not close the camera. Only the finalizer calls BBDSCameraClose, so calling
        /// Close explicitly is what releases the camera at a known time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DSCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Name = "DSCamera";
            this.Size = new System.Drawing.Size(200, 150);
            this.Click += new System.EventHandler(this.DSCamera_Click);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DSCamera_Paint);
            this.Resize += new System.EventHandler(this.DSCamera_Resize);
            this.ResumeLayout(false);

        }

        public enum BrightnessEnum
        {
            /// <summary>
            /// The ordinals run from Minus3 = 0 to Plus3 = 6, so Zero is 3, the value named in
            /// Brightness's DefaultValue. The ordinal is the number that reaches
            /// BBDSCameraSetBrightness.
            /// </summary>
            Minus3, Minus2, Minus1, Zero, Plus1, Plus2, Plus3
        }

        public enum WhiteBalanceEnum
        {
            /// <summary>
            /// The ordinal, from Auto = 0 to Fluorescent = 4, is the number handed to
            /// BBDSCameraSetWhiteBalance.
            /// </summary>
            Auto, DayLight, Cloudy, Tungsten, Fluorescent

        }

        public DSCamera()
        {
            InitializeComponent();
        }

        ~DSCamera()
        {
            // Exceptions are swallowed here so that a failing native call cannot escape the
            // finalizer. The camera is shared, so it is closed only while this instance's Open
            // still holds it.
            try
            {
                if (openedBy == token)
                    BBDSCameraClose();
            }
            catch { }
        }

        public bool Flash
        {
            get
            {
                return isFlash;
            }
            set
            {
                // The field is assigned before SetFlash runs, so it keeps the requested value even
                // if the native call fails.
                isFlash = value;
                SetFlash(isFlash);
            }
        }

        public int Resolution
        {
            get
            {
                return res;
            }
            set
            {
                // The native result is discarded here. Unlike Flash, this setter does not catch
                // exceptions from SetResolution.
                res = value;
                SetResolution(value);
            }
        }

        public MediaSubTypes MediaSubType
        {
            get
            {
                return mediasubtype;
            }
            set
            {
                mediasubtype = value;
            }
        }

        public bool Open()
        {
            // Reading Handle creates the window handle if it does not exist yet. The size is taken
            // at this moment and the Resize handler is empty, so later resizes do not reach the
            // native side.
            int ret = BBDSCameraOpen2(this.Handle, 0, 0, this.Width, this.Height, MediaSubType);
            if (ret == 0)
            {
                openedBy = token;
                InitializeDSCamera();
                return true;
            }
            else
                return false;
        }

        public bool Close()
        {
            openedBy = null;
            int ret = BBDSCameraClose();
            if (ret == 0)
                return true;
            else
                return false;
        }

        private void InitializeDSCamera()
        {
            try
            {
                // Each property is assigned to itself so that its setter runs again and pushes the
                // cached value to the native side.
                this.WhiteBalance = this.WhiteBalance;
                this.Brightness = this.Brightness;
            }
            catch { }
        }

        public bool StartPreview()
        {
            int ret = BBDSCameraStartPreview();
            if (ret == 0)
                return true;
            else
                return false;
        }

        public bool PausePreview()
        {
            int ret = BBDSCameraPausePreview();
            if (ret == 0)
                return true;
            else
                return false;
        }

        public bool StopPreview()
        {
            int ret = BBDSCameraStopPreview();
            if (ret == 0)
                return true;
            else
                return false;
        }

        private bool SetResolution(int nResolutionID)
        {
            int ret = BBDSCameraSetResolution(nResolutionID);
            if (ret == 0)
                return true;
            else
                return false;
        }

        private bool SetFlash(bool bOnOff)
        {
            // The try block makes a missing library yield false instead of an exception. On
            // success the field is set again to the value that was applied.
            try
            {
                if (BBDSCameraSetFlash(bOnOff) == 0)
                {
                    isFlash = bOnOff;
                    return true;
                }
                else
                    return false;
            }
            catch { }

            return false;

        }

        public bool CaptureStillImage(string strPath)
        {
            try
            {
                // The path is copied into a StringBuilder for the native parameter. A native
                // failure returns false, while exceptions are rethrown unchanged.
                StringBuilder path = new StringBuilder(strPath);
                int ret = BBDSCameraCaptureStillImage(path);

                if (ret == 0)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                throw;
            }
            
        }

        private void DSCamera_Click(object sender, EventArgs e)
        {
            // DateTime.Now.Ticks makes the file name differ per click, giving a name such as \My
            // Documents\Pic_<ticks>.jpg.
            CaptureStillImage("\\My Documents\\Pic_" + DateTime.Now.Ticks.ToString() + ".jpg");
        }

        private void DSCamera_Resize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// This flag guards the one-time Open on the first paint. It is set even when Open throws,
        /// so a failed open is not retried on later paints.
        /// </summary>
        bool isInit = false;
        private void DSCamera_Paint(object sender, PaintEventArgs e)
        {
            if (!isInit)
            {
                try
                {
                    Open();
                }
                catch { }
                isInit = true;
            }
        }

        /// <summary>
        /// These are the backing ordinals for WhiteBalance and Brightness, cast to and from their
        /// enums; out-of-range values pass through unchecked.
        /// </summary>
        int wb;
        int bright = 3;

        [
       DefaultValue(0),       
       EditorBrowsable(EditorBrowsableState.Always)
       ]
        public WhiteBalanceEnum WhiteBalance
        {
            get
            {
                return (WhiteBalanceEnum)wb;
            }
            set
            {
                wb = (int)value;
                // The native result is ignored, so the getter returns the requested setting rather
                // than one confirmed by the device; Brightness behaves the same way.
                BBDSCameraSetWhiteBalance(wb);
            }
        }

        [
       EditorBrowsable(EditorBrowsableState.Always),
       DefaultValue(3)
       ]
        public BrightnessEnum Brightness
        {
            get
            {
                return (BrightnessEnum)bright;
            }
            set
            {
                bright = (int)value;

                BBDSCameraSetBrightness(bright);
            }
        }

    }
}
