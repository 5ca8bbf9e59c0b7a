/*
 * Wraps a native camera library so managed code can drive a camera preview, still capture and
 * image settings. Each public method makes one native call and turns its integer result into a
 * bool, true only when the result is 0. The native calls take no camera handle, and this class
 * keeps no fields, so any camera state lives in the native library rather than in a Camera
 * instance. Open is the only call that supplies a window and a preview rectangle. Nothing here
 * enforces an order of calls.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace Pelbevik.DSCamera
{
    public class Camera
    {
        #region enum 선언
        /// <summary>
        /// Members have implicit values, so MST_YV12 goes to the native side as 0 and MST_RGB565 as
        /// 1; reordering them changes what is sent.
        /// </summary>
        public enum MediaSubTypes
        {
            MST_YV12,
            MST_RGB565
        }

        public enum WHITE_BALANCE
        {
            AUTO,
            DAYLIGHT,
            CLOUDY,
            TUNGSTEN,
            FLUORESCENT,
        }

        /// <summary>
        /// Values run from MINUS_3 = 0 through DEFAULT = 3 to PLUS_3 = 6, and the native call
        /// receives these numbers as they are.
        /// </summary>
        public enum BRIGHTNESS
        {
            MINUS_3,
            MINUS_2,
            MINUS_1,
            DEFAULT,
            PLUS_1,
            PLUS_2,
            PLUS_3
        };
        #endregion

        #region DLL import 선언
        /// <summary>
        /// SetLastError makes Marshal.GetLastWin32Error usable after these calls, though the
        /// wrappers below only check the return value.
        /// </summary>
        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraOpen2", SetLastError = true)]
        static extern int BBDSCameraOpen2(IntPtr hOwner, int left, int top, int right, int bottom, MediaSubTypes mediasubtype);

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraClose", SetLastError = true)]
        static extern int BBDSCameraClose();

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraStartPreview", SetLastError = true)]
        static extern int BBDSCameraStartPreview();

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraPausePreview", SetLastError = true)]
        static extern int BBDSCameraPausePreview();

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraStopPreview", SetLastError = true)]
        static extern int BBDSCameraStopPreview();

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetResolution", SetLastError = true)]
        static extern int BBDSCameraSetResolution(int nResolution);

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetFlash", SetLastError = true)]
        static extern int BBDSCameraSetFlash(int bFlash);

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraCaptureStillImage", SetLastError = true)]
        static extern int BBDSCameraCaptureStillImage(StringBuilder bstrImgPath);

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetAutoFocus", SetLastError = true)]
        static extern int BBDSCameraSetAutoFocus();

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetBrightness", SetLastError = true)]
        static extern int BBDSCameraSetBrightness(BRIGHTNESS brightness);

        [DllImport("BBDSCameraDll.dll", EntryPoint = "BBDSCameraSetWhiteBalance", SetLastError = true)]
        static extern int BBDSCameraSetWhiteBalance(WHITE_BALANCE wb);
        #endregion

        public Camera()
        {

        }

        #region public 함수
        public bool Open(Control ctlOwner, int left, int top, int right, int bottom, MediaSubTypes mediasubtype)
        {
            // The rectangle is passed as edge coordinates, not as a width and height. Reading
            // Handle creates the control's window if it does not exist yet, and a null control
            // throws before any native call.
            int nRet = BBDSCameraOpen2(ctlOwner.Handle, left, top , right, bottom, mediasubtype);

            // Any nonzero result, such as 1 or -1, becomes false, and the code itself is not kept.
            return nRet == 0;
           
        }

        public bool Close()
        {
            int nRet = BBDSCameraClose();
            return (nRet == 0);
        }


        public bool StartPreview()
        {
            int nRet = BBDSCameraStartPreview();
            return (nRet == 0);
        }


        public bool PausePreview()
        {
            int nRet = BBDSCameraPausePreview();
            return (nRet == 0);
        }


        public bool StopPreview()
        {
            int nRet = BBDSCameraStopPreview();
            return (nRet == 0);
        }


        public bool SetResolution(int nResolutionID)
        {
            // The ID goes to the native side unchecked, so its valid range is set there.
            int nRet = BBDSCameraSetResolution(nResolutionID);
            return (nRet == 0);
        }


        public bool SetFlash(bool bOnOff)
        {
            int nRet = 0;

            // The native side takes an int flag, so true is sent as 1 and false as 0.
            if (bOnOff)
            {
                nRet = BBDSCameraSetFlash(1);
            }
            else
            {
                nRet = BBDSCameraSetFlash(0);
            }
            return (nRet == 0);
        }


        public bool CaptureStillImage(string strPath)
        {
            // The path is marshalled as a writable character buffer, but any text the native side
            // writes into it is not returned to the caller.
            StringBuilder bstrImgPath = new StringBuilder(strPath);

            int nRet = BBDSCameraCaptureStillImage(bstrImgPath);

            return nRet == 0;
        }


        public bool AutoFocus()
        {
            int nRet = BBDSCameraSetAutoFocus();
            return nRet == 0;
        }


        public bool SetBrightness(BRIGHTNESS brightness)
        {
            int nRet = BBDSCameraSetBrightness(brightness);
            return nRet == 0;
        }


        public bool SetWhiteBalance(WHITE_BALANCE wb)
        {
            int nRet = BBDSCameraSetWhiteBalance(wb);
            return nRet == 0;
        }
        #endregion
    }
}
