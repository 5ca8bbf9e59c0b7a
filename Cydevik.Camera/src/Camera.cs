/*
 * Wraps a native camera library, called through P/Invoke, in an instance class that holds one
 * camera handle and the status code of the last wrapped call. Open gets a nonzero handle from the
 * library, and Close gives it back; the finalizer also calls Close. Every other public method
 * first calls IsOpened. If no camera is open it stores BB_CAMERA_CODE_ERR_INVALID_HANDLE;
 * otherwise it passes chosen fields of a CameraParameter to the matching native entry point, then
 * stores and returns that call's status. Preview and raw-data streaming are two parallel groups,
 * each with start, stop, pause, resume and zoom.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Cydevik.Camera
{
    /// <summary>
    /// Keeps one handle per instance, so Open must succeed before any preview, capture or setting
    /// call can reach the library. Each of those calls overwrites m_unLastError, so GetLastError
    /// reports only the most recent one.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// Status codes, where zero means success. Of these, the wrapper itself assigns only
        /// SUCCESS (in the constructor) and ERR_INVALID_HANDLE; any other value in m_unLastError
        /// comes from a native call or from SetLastError.
        /// </summary>
        public const UInt32 BB_CAMERA_CODE_SUCCESS = 0;
        public const UInt32 BB_CAMERA_CODE_ERR_UNKNOWN = 1;
        public const UInt32 BB_CAMERA_CODE_ERR_INVALID_HANDLE = 2;
        public const UInt32 BB_CAMERA_CODE_ERR_INVALID_PARAMETER = 3;

        // <summary>
        // Camera4D Dll Import
        // </summary>
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraOpenCS")]
        private static extern UInt32 _BBCameraOpenCS(System.IntPtr clientHandle);

        /// <summary>
        /// The handle crosses the boundary as a plain UInt32; Close treats any nonzero return from
        /// this call as failure.
        /// </summary>
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraCloseCS")]
        private static extern UInt32 _BBCameraCloseCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle);

        /// <summary>
        /// Enum-typed settings are passed as UInt32 casts, so the numeric values declared in
        /// CameraParameter.cs are exactly what the library receives. The arguments go in the order
        /// x, y, width, height, which differs from the field order in CameraParameter.
        /// </summary>
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraPreviewStartCS")]
        private static extern UInt32 _BBCameraPreviewStartCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle,
                                                                                                        UInt32 x,	                                  // Preview buffer x
                                                                                                        UInt32 y,	                                 // Preview buffer y
                                                                                                        UInt32 w,	                                 // Preview buffer width
                                                                                                        UInt32 h,	                                 // Preview buffer height
                                                                                                        UInt32 /*BB_CAMERA_FLIP_MODE*/ nFlip,     // Flip mode
                                                                                                        UInt32 /*BB_CAMERA_EFFECT_MODE*/ nEffect,	  // Effect mode
                                                                                                        UInt32 /*BB_CAMERA_WHITEBAL_MODE*/ nWb,   // Whitebalance preset
                                                                                                        UInt32 nBright,                     // Brightness (0 ~ 255 )
                                                                                                        UInt32 nSat,	                                 // Saturation (0 ~ 255 )
                                                                                                        UInt32 nCont,	                                 // Contrast (0 ~ 255 )
                                                                                                        UInt32 nZoom);	                           // Zoom (100 ~ 300 )

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraPreviewStopCS")]
        private static extern UInt32 _BBCameraPreviewStopCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle);

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraPreviewPauseCS")]
        private static extern UInt32 _BBCameraPreviewPauseCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle);

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraPreviewResumeCS")]
        private static extern UInt32 _BBCameraPreviewResumeCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle);

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraPreviewZoomCS")]
        private static extern UInt32 _BBCameraPreviewZoomCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue/*BB_CAMERA_ZOOM_RATIO*/);

        /// <summary>
        /// The file name goes across as a StringBuilder, which the marshaller passes as a character
        /// buffer. q receives ImageQuality, nStrobe receives capture_strobe_on and bSaveMode
        /// receives stillimage_savemode.
        /// </summary>
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraCaptureCS")]
        private static extern UInt32 _BBCameraCaptureCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle,
                                                                                                        UInt32 w,	                                 // Capture image width
                                                                                                        UInt32 h,	                                 // Capture image height
                                                                                                        UInt32 q,
                                                                                                        StringBuilder szFileName,	      // Capture image file name
                                                                                                        UInt32 nRotate,	                        // Rotate
                                                                                                        UInt32 nStrobe,
                                                                                                        UInt32 bSaveMode,                     // Capture file save mode
                                                                                                        UInt32 bIsSaveFile);                 // Capture mode

        /// <summary>
        /// Unlike the other entry points it takes no camera handle. The byte array is passed to
        /// native code as a pointer to its elements, and the wrapper never checks its length.
        /// </summary>
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraGetAppPreviewBufferCS")]
        private static extern UInt32 _BBCameraGetAppPreviewBufferCS(Byte[] app_buffer);                              // Get Application Buffer address

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraSetWhiteBalanceCS")]
        private static extern UInt32 _BBCameraSetWhiteBalanceCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue /*BB_CAMERA_WHITEBAL_MODE*/);
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraSetContrastCS")]
        private static extern UInt32 _BBCameraSetContrastCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue);
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraSetSaturationCS")]
        private static extern UInt32 _BBCameraSetSaturationCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue);
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraSetBrightnessCS")]
        private static extern UInt32 _BBCameraSetBrightnessCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue);
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraSetEffectCS")]
        private static extern UInt32 _BBCameraSetEffectCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue/*BB_CAMERA_EFFECT_MODE*/);
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraSetFlipCS")]
        private static extern UInt32 _BBCameraSetFlipCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue/*BB_CAMERA_FLIP_MODE*/);
        /// <summary>
        /// With default marshalling the C# bool travels as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraSetStrobeCS")]
        private static extern UInt32 _BBCameraSetStrobeCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, bool bEnable);



        // FrameRate mode setting
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraNightModeCS")]
        private static extern UInt32 _BBCameraNightModeCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue/*BB_CAMERA_AUTO_NIGHT_MODE*/);

        // Capture image save
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraStoreCaptureImageCS")]
        private static extern UInt32 _BBCameraStoreCaptureImageCS(UInt32 cameraHandle, UInt32 bIsSaveFile);

        // Restart preview from capture
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraRestartPreviewFromCaptureCS")]
        private static extern UInt32 _BBCameraRestartPreviewFromCaptureCS(UInt32 cameraHandle);

        /////////////////////////////////////////////////////////////////////////////
        // Variance of [BB_CAMERA_CODE_GetRawData] SDK
        /////////////////////////////////////////////////////////////////////////////
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraGetRawDataStartCS")]
        private static extern UInt32 _BBCameraGetRawDataStartCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle,
                                                                                                        UInt32 x,	                                  // Preview buffer x
                                                                                                        UInt32 y,	                                 // Preview buffer y
                                                                                                        UInt32 w,	                                 // Preview buffer width
                                                                                                        UInt32 h,	                                 // Preview buffer height
                                                                                                        UInt32 /*BB_CAMERA_FLIP_MODE*/ nFlip,     // Flip mode
                                                                                                        UInt32 /*BB_CAMERA_EFFECT_MODE*/ nEffect,	  // Effect mode
                                                                                                        UInt32 /*BB_CAMERA_WHITEBAL_MODE*/ nWb,   // Whitebalance preset
                                                                                                        UInt32 nBright,                     // Brightness (0 ~ 255 )
                                                                                                        UInt32 nSat,	                                 // Saturation (0 ~ 255 )
                                                                                                        UInt32 nCont,	                                 // Contrast (0 ~ 255 )
                                                                                                        UInt32 nZoom);	                           // Zoom (100 ~ 300 )

        /// <summary>
        /// Raw-data counterparts of the preview stop, pause, resume and zoom entry points, with the
        /// same handle-only or handle-plus-value signatures.
        /// </summary>
        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraGetRawDataStopCS")]
        private static extern UInt32 _BBCameraGetRawDataStopCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle);

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraGetRawDataPauseCS")]
        private static extern UInt32 _BBCameraGetRawDataPauseCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle);

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraGetRawDataResumeCS")]
        private static extern UInt32 _BBCameraGetRawDataResumeCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle);

        [DllImport("bbcfdll.dll", EntryPoint = "BBCameraGetRawDataZoomCS")]
        private static extern UInt32 _BBCameraGetRawDataZoomCS(UInt32 /*CAMERA_HANDLE*/ cameraHandle, UInt32 nValue/*BB_CAMERA_ZOOM_RATIO*/);


        /// <summary>
        /// Zero means no camera is open; IsOpened relies on this. Open stores the library's return
        /// value here directly, so a zero return counts as a failed open.
        /// </summary>
        private UInt32 m_nCameraHandle;
        /// <summary>
        /// Status of the most recent wrapped call. Open and Close never write it, so their outcome
        /// is known only from their Boolean results.
        /// </summary>
        private UInt32 m_unLastError;
        /// <summary>
        /// Resets only the handle; the constructor sets the error code separately.
        /// </summary>
        private void InitThis()
        {
            m_nCameraHandle = 0;
        }
        //------------------------------------------------------------------------
        // ## Basic interface ## Open/Close functions.
        //------------------------------------------------------------------------
        public Camera()
        {
            InitThis();
            // Starts with SUCCESS so that GetLastError before any call reports no error.
            m_unLastError = BB_CAMERA_CODE_SUCCESS;
        }

        /// <summary>
        /// Runs on the finalizer thread when the object is collected, and ignores Close's result,
        /// so a failed native close leaves the handle unreleased. Calling Close explicitly releases
        /// the camera at a known point instead of waiting for garbage collection.
        /// </summary>
        ~Camera()
        {
            this.Close();
        }

        /// <summary>
        /// Returns false when a camera is already open, leaving the existing handle untouched; call
        /// Close first to reopen.
        /// </summary>
        public Boolean Open(System.IntPtr clientHandle)
        {
            if (IsOpened())
            {
                return false;
            }

            // The native return value is used as the handle itself, not as a status code, so any
            // nonzero value counts as success.
            m_nCameraHandle = Camera._BBCameraOpenCS(clientHandle);

            if (!IsOpened())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True exactly when m_nCameraHandle is nonzero, so it reflects the last Open or Close and
        /// never queries the library.
        /// </summary>
        public Boolean IsOpened()
        {
            if (m_nCameraHandle == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closing when nothing is open counts as success, so repeated calls and the finalizer's
        /// call are harmless.
        /// </summary>
        public Boolean Close()
        {
            if (!IsOpened())
            {
                return true;
            }

            // On a nonzero status the handle is kept and false is returned, so a later Close can
            // try again; the status is not stored in m_unLastError.
            if (Camera._BBCameraCloseCS(m_nCameraHandle) != 0)
            {
                return false;
            }

            // Cleared only after a successful native close, which lets IsOpened report false and
            // Open run again.
            m_nCameraHandle = 0;
            return true;
        }

        public UInt32 GetLastError()
        {
            return m_unLastError;
        }

        /// <summary>
        /// Returns the stored code, so a caller can write return SetLastError(code) in one
        /// statement.
        /// </summary>
        public UInt32 SetLastError(UInt32 unErrorCode)
        {
            m_unLastError = unErrorCode;
            return m_unLastError;
        }


        /////////////////////////////////////////////////////////////////////////////
        // Variance of [BB_CAMERA_CODE_PreviewStart] SDK， Please check code about each function.
        /////////////////////////////////////////////////////////////////////////////

        public UInt32 PreviewStop()
        {
            // The same guard starts every method below: without an open handle no native call is
            // made, and the method stores and returns BB_CAMERA_CODE_ERR_INVALID_HANDLE.
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            // Whatever status the library returns, including SUCCESS, replaces the previous error
            // code.
            m_unLastError = Camera._BBCameraPreviewStopCS(m_nCameraHandle);
            return m_unLastError;
        }

        /// <summary>
        /// CameraParameter is a class and param is never reassigned, so the method only reads it
        /// and ref has no effect on the result. Values go by field name; for example, preview_x set
        /// to 10 reaches the library as its x argument.
        /// </summary>
        public UInt32 PreviewStart(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            // fp_mode starts at 1 (flip_x), so the default 0 of an untouched CameraParameter is
            // none of the named flip values.
            m_unLastError = Camera._BBCameraPreviewStartCS(m_nCameraHandle,
                                                                                                       param.preview_x,
                                                                                                       param.preview_y,
                                                                                                       param.preview_width,
                                                                                                       param.preview_height,
                                                                                                      (UInt32)param.fp_mode,
                                                                                                      (UInt32)param.ef_mode,
                                                                                                      (UInt32)param.wb_mode,
                                                                                                       param.brightness,
                                                                                                       param.saturation,
                                                                                                       param.contrast,
                                                                                                       param.preview_zoom);
            return m_unLastError;
        }

        public UInt32 PreviewPause()
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraPreviewPauseCS(m_nCameraHandle);
            return m_unLastError;
        }

        public UInt32 PreviewResume()
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraPreviewResumeCS(m_nCameraHandle);
            return m_unLastError;
        }

        /// <summary>
        /// Sends only preview_zoom; all other fields of param are ignored.
        /// </summary>
        public UInt32 PreviewZoom(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraPreviewZoomCS(m_nCameraHandle, param.preview_zoom);
            return m_unLastError;
        }

        /// <summary>
        /// Sends the capture fields with the enums cast to UInt32. Because rotate_default is 0 and
        /// rotate_0 is 1, rotate_90 goes out as 2 and rotate_270 as 4.
        /// </summary>
        public UInt32 Capture(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            // capture_file_name is passed as it stands; the wrapper does not check it for null.
            m_unLastError = Camera._BBCameraCaptureCS(m_nCameraHandle,
                                                                                                       param.capture_width,
                                                                                                       param.capture_height,
                                                                                                       param.ImageQuality,
                                                                                                       param.capture_file_name,
                                                                                                      (UInt32)param.rotation,
                                                                                                       param.capture_strobe_on,
                                                                                                      (UInt32)param.stillimage_savemode,
                                                                                                       param.isSaveFile);
            return m_unLastError;
        }

        /// <summary>
        /// The handle is checked but not passed to the library, because the native call takes none.
        /// The array reference is never replaced, so on return app_buffer refers to the same array
        /// the caller supplied.
        /// </summary>
        public UInt32 GetAppPreviewBuffer(ref Byte[] app_buffer)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraGetAppPreviewBufferCS(app_buffer);
            return m_unLastError;
        }

        /// <summary>
        /// Each setter from here to SetFlip sends one field of param and ignores the rest. Here
        /// wb_mode is cast, so wb_daylight goes out as 2.
        /// </summary>
        public UInt32 SetWhiteBalance(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraSetWhiteBalanceCS(m_nCameraHandle, (UInt32)param.wb_mode);
            return m_unLastError;
        }

        /// <summary>
        /// Sends contrast unchanged; the wrapper does no range check.
        /// </summary>
        public UInt32 SetContrast(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraSetContrastCS(m_nCameraHandle, param.contrast);
            return m_unLastError;
        }

        /// <summary>
        /// Sends saturation unchanged; the wrapper does no range check.
        /// </summary>
        public UInt32 SetSaturation(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraSetSaturationCS(m_nCameraHandle, param.saturation);
            return m_unLastError;
        }

        /// <summary>
        /// Sends brightness unchanged; the wrapper does no range check.
        /// </summary>
        public UInt32 SetBrightness(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraSetBrightnessCS(m_nCameraHandle, param.brightness);
            return m_unLastError;
        }

        /// <summary>
        /// ef_mode is cast, so effect_sephia goes out as 6 and effect_none as 0.
        /// </summary>
        public UInt32 SetEffect(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraSetEffectCS(m_nCameraHandle, (UInt32)param.ef_mode);
            return m_unLastError;
        }

        /// <summary>
        /// fp_mode is cast, so flip_origin goes out as 4.
        /// </summary>
        public UInt32 SetFlip(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraSetFlipCS(m_nCameraHandle, (UInt32)param.fp_mode);
            return m_unLastError;
        }

        /// <summary>
        /// Takes a bool directly instead of reading capture_strobe_on, which is the UInt32 that
        /// Capture sends for the strobe.
        /// </summary>
        public UInt32 SetStrobe(bool bEnable)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraSetStrobeCS(m_nCameraHandle, bEnable);
            return m_unLastError;
        }

        /// <summary>
        /// Reads fr_mode, whose values start at 1, so rate_night_manual goes out as 3.
        /// </summary>
        public UInt32 SetNightMode(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraNightModeCS(m_nCameraHandle, (UInt32)param.fr_mode);
            return m_unLastError;
        }

        /// <summary>
        /// Sends isSaveFile, the same field that Capture passes as its last argument.
        /// </summary>
        public UInt32 CameraStoreCaptureImage(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraStoreCaptureImageCS(m_nCameraHandle, param.isSaveFile);
            return m_unLastError;
        }

        /// <summary>
        /// Needs only the handle; no parameters are sent.
        /// </summary>
        public UInt32 CameraRestartPreviewFromCapture()
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraRestartPreviewFromCaptureCS(m_nCameraHandle);
            return m_unLastError;
        }



        /////////////////////////////////////////////////////////////////////////////
        // Variance of [BB_CAMERA_CODE_GetRawData] SDK　Please check code about each function.
        /////////////////////////////////////////////////////////////////////////////
        public UInt32 GetRawDataPreviewStop()
        {
            // Uses the raw-data stop entry point, separate from PreviewStop, with the same guard
            // and status handling.
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraGetRawDataStopCS(m_nCameraHandle);
            return m_unLastError;
        }

        /// <summary>
        /// Field-to-argument mapping identical to PreviewStart, but sent to the raw-data start
        /// entry point.
        /// </summary>
        public UInt32 GetRawDataPreviewStart(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraGetRawDataStartCS(m_nCameraHandle,
                                                                                                     param.preview_x,
                                                                                                     param.preview_y,
                                                                                                     param.preview_width,
                                                                                                     param.preview_height,
                                                                                                    (UInt32)param.fp_mode,
                                                                                                    (UInt32)param.ef_mode,
                                                                                                    (UInt32)param.wb_mode,
                                                                                                     param.brightness,
                                                                                                     param.saturation,
                                                                                                     param.contrast,
                                                                                                     param.preview_zoom);
            return m_unLastError;
        }

        /// <summary>
        /// Pauses the raw-data stream through its own entry point, not the preview pause.
        /// </summary>
        public UInt32 GetRawDataPreviewPause()
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraGetRawDataPauseCS(m_nCameraHandle);
            return m_unLastError;
        }

        /// <summary>
        /// Resumes the raw-data stream through its own entry point.
        /// </summary>
        public UInt32 GetRawDataPreviewResume()
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraGetRawDataResumeCS(m_nCameraHandle);
            return m_unLastError;
        }

        /// <summary>
        /// Like PreviewZoom, sends only preview_zoom, but to the raw-data zoom entry point.
        /// </summary>
        public UInt32 GetRawDataPreviewZoom(ref CameraParameter param)
        {
            if (!IsOpened())
            {
                m_unLastError = BB_CAMERA_CODE_ERR_INVALID_HANDLE;
                return m_unLastError;
            }

            m_unLastError = Camera._BBCameraGetRawDataZoomCS(m_nCameraHandle, param.preview_zoom);
            return m_unLastError;
        }
    };
}
