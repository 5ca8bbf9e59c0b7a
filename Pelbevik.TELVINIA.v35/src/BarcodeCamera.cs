/*
 * Wraps a native barcode imager in a Windows Forms control: Open gets a device handle, starts a
 * polling thread and replays the cached settings to the device, and Close stops that thread and
 * releases the handle. The worker thread calls GetData about every 10 ms; when a read succeeds and
 * a BacodeScan handler is attached, the text and symbology name are marshaled to the UI thread
 * through SetText, which raises the event. Most setting properties store their value in a field,
 * pass it to the device, then apply and save the device settings, so InitSetting can push the
 * stored values again after Open. The virtual wedge and preview methods share the same handle,
 * where zero means closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Pelbevik.TELVINIA.v35
{
    public class BarcodeCamera : UserControl
    {
        //Win32 API constants.
        const uint SC_SUCCESS = 0;
        /// <summary>
        /// Standard Win32 close message, sent to the external barcode application's window before
        /// this control opens or reconfigures the device.
        /// </summary>
        public const uint WM_CLOSE = 0x10;
        //Shared global parameters
        private int m_nBarcodeHandle = 0;
        /// <summary>
        /// True from the moment Open starts the worker thread until Close calls Kill; Open checks
        /// it so that reopening does not start a second polling thread.
        /// </summary>
        private bool m_bThreadIsRunning = false;
        /// <summary>
        /// Polling object whose ThreadProc runs on the worker thread; Close keeps the reference
        /// only to call Kill on it.
        /// </summary>
        private BarcodeCamThread m_threadHandler;
        /// <summary>
        /// Combined delegate list for BacodeScan; GetData reads it to decide whether to poll at
        /// all, and SetText copies it before invoking.
        /// </summary>
        private BacodeScanEventHandler _evtScan;
        /// <summary>
        /// Horizontal and vertical shifts added to the control's location when PreviewStart builds
        /// the stream rectangle.
        /// </summary>
        private int _offset_x = 0;
        private int _offset_y = 0;
        /// <summary>
        /// Cached decode mode; a zero-initialized field, so it holds the enum's zero value until
        /// DecodeMode is set.
        /// </summary>
        private eTriggerMode _decodemode;
        /// <summary>
        /// Cached decode-on time in tenths of a second, passed to BBBarcodeSetDecodeOnTime.
        /// </summary>
        private int _decodeontime;
        private System.ComponentModel.IContainer components;
        #region " Native Method Declare "
        /// <summary>
        /// Each declaration below binds to an export of the native barcode library; most return a
        /// uint status that callers compare with SC_SUCCESS, and StringBuilder or byte array
        /// arguments are writable buffers whose size is passed alongside.
        /// </summary>
        [DllImport("bbappapi.dll")]
        private static extern bool BBBarcodeGetWaveFilePath(int barcodeHandle, System.Text.StringBuilder waveFilePath, int waveFileLength);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSymbologyAllDisable(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSymbologyAllEnable(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerGetExposureSettings(int barcodeHandle, ExposureSettings exposure);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerSetExposureSettings(int barcodeHandle, ExposureSettings exposure);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerSetDecodeMode(int barcodeHandle, byte decodeMode);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerSetScanningLightMode(int barcodeHandle, byte lightMode);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeOpen(bool enableTrigger);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeClose(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetDecodeData(int barcodeHandle, System.Text.StringBuilder buffer, int bufSize, ref int readSize);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetDecodeDataNType(int barcodeHandle, System.Text.StringBuilder buffer, ref eSymbology type, int bufSize, ref int readSize);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetParameter(int barcodeHandle, byte paramCode, ref byte paramValue);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetParameter(int barcodeHandle, byte paramCode, byte paramValue, bool permanent);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetParameterEx(int barcodeHandle, byte paramCode, byte extraParamCode, ref byte paramValue);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetParameterEx(int barcodeHandle, byte paramCode, byte extraParamCode, byte paramValue, bool permanent);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetClientHandle(int barcodeHandle, IntPtr handle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeReleaseClientHandle(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetDefault(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetBeep(int barcodeHandle, int duration, bool high, int numOfBeep);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetLED(int barcodeHandle, bool on);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeScanEnable(int barcodeHandle, bool enable);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetPowerMode(int barcodeHandle, bool mode);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetPreamble(int barcodeHandle, string preamble);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetPostamble(int barcodeHandle, string postamble);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetPrefix(int barcodeHandle, string prefix);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetSuffix(int barcodeHandle, string suffix);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetOutputMode(int barcodeHandle, bool useClipBoard);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetVolume(int volume);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerLeaveLightsOn(int barcodeHandle, bool useVirtualWedge);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetVirtualWedge(int barcodeHandle, bool useVirtualWedge);

        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerGetImagerInfo(int hBarcode, ref ushort pnCols, ref ushort pnRows, ref ushort pnBits);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerStreamInit(int hBarcode, ushort nSkip, ref RECT imgRect, bool bFlip);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerStreamStart(int hBarcode, ref RECT imgRect);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerStreamStop(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerStreamCapture(int BarcodeHandle, string strFileName, int nWidth, int nHeight, bool bAutoSave);

        [DllImport("bbappapi.dll")]
        private static extern bool BBBarcodeXmlFileSave(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetDecodeDataNTypeRaw(int barcodeHandle, Byte[] buffer, ref eSymbology type, int bufSize, ref int readSize);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetDecodeDataRaw(int barcodeHandle, Byte[] buffer, int bufSize, ref int readSize);

        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetTrigger(int barcodeHandle, bool isContinuousMode);
        [DllImport("bbappapi.dll")]
        private static extern bool BBBarcodeGetTriggerState(int barcodeHandle);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeUpdateSetting(int barcodeHandle);
        /// <summary>
        /// Takes the eTriggerMode value directly, so the enum's underlying numbers must match the
        /// device's mode numbers listed on DecodeMode.
        /// </summary>
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetDecodeMode(int barcodeHandle, eTriggerMode mode);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetDecodeMode(int barcodeHandle, ref byte mode);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetTimeoutBetweenSameSymbol(int barcodeHandle, int millisecond);
        /// <summary>
        /// The parameter is in tenths of a second; DecodeOnTime forwards its cached value
        /// unchanged.
        /// </summary>
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetDecodeOnTime(int barcodeHandle, int decisecond);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetPushingTriggerMode(int barcodeHandle, Byte pushingtriggermode);
        [DllImport("bbappapi.dll")]
        private static extern bool BBBarcodeGetVirtualWedge(int barcodeHandle);

        /// <summary>
        /// These two imports use the exports' own names and are declared twice: the WCE_ entries
        /// below map to the same exports through EntryPoint with int message arguments, and those
        /// are the versions this class calls.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(String strClassName, String strWindowName);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, ulong lParam);

        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetNotifyMessage(int barcodeHandle, ref int unWinMsg);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetNotifyMessage(int barcodeHandle, int unWinMsg);

        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerSetInverseMode(int barcodeHandle, bool bInverseMode);

        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetVolumeMode(int barcodeHandle, ref eVolumeMode nVolume);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeSetVolumeMode(int barcodeHandle, eVolumeMode nVolume);
        [DllImport("CoreDll.dll")]
        private static extern IntPtr LoadLibrary(string dllName);
        [DllImport("CoreDll.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetRevision(int barcodeHandle, eRevision byRevisionType, System.Text.StringBuilder strRevision);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeGetRevisionNoHandle(eRevision byRevisionType, System.Text.StringBuilder strRevision);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerSetDecodeCenteringWindow(int barcodeHandle, bool isCenteringWindow, RECT rect);
        [DllImport("bbappapi.dll")]
        private static extern uint BBBarcodeImagerGetDecodeCenteringWindow(int barcodeHandle, ref bool isCenteringWindow, ref RECT rect);
        /// <summary>
        /// Used by Open and SetVirtualWedgeState to find the top-level window titled BarcodeApp by
        /// caption only, with no class name.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr WCE_FindWindow(String strClassName, String strWindowName);
        [DllImport("coredll.dll", EntryPoint = "SendMessage", SetLastError = true)]
        private static extern int WCE_SendMessage(IntPtr hwnd, uint nMsg, int wParam, int lParam);
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool SetEvent(IntPtr Handle);
        #endregion
        /// <summary>
        /// Never shown on screen by this class; it holds the last decoded text and serves as the
        /// control whose thread SetText marshals onto.
        /// </summary>
        private TextBox TxtData = new TextBox();

        /// <summary>
        /// Signature of the per-iteration callback the worker thread runs; Open binds it to
        /// GetData.
        /// </summary>
        private delegate void BarcodeCamCallbackFunc();
        /// <summary>
        /// Matches SetText so that SetText can re-invoke itself through Control.Invoke from the
        /// worker thread.
        /// </summary>
        public delegate void SetTextCallback(string strData, string strType);

        /// <summary>
        /// Data thread for the camera.
        /// </summary>
        private class BarcodeCamThread
        {
            /// <summary>
            /// Loop flag read by ThreadProc on every pass; true from construction, cleared only by
            /// Kill.
            /// </summary>
            public bool m_bThisState;
            /// <summary>
            /// Copy of the handle at construction; ThreadProc does not use it, since GetData reads
            /// the outer m_nBarcodeHandle field instead.
            /// </summary>
            public int m_nHandle;
            /// <summary>
            /// Called once per loop pass on the worker thread, so anything it touches on the UI
            /// must be marshaled, as SetText does.
            /// </summary>
            public BarcodeCamCallbackFunc m_callback;

            // The constructor, obviously
            public BarcodeCamThread(int barcodeHandle, BarcodeCamCallbackFunc func)
            {
                // All three fields are set before the thread starts, so ThreadProc sees a ready
                // callback and a true flag on its first check.
                m_nHandle = barcodeHandle;
                m_callback = func;
                m_bThisState = true;
            }//end of constructor

            /// <summary>
            /// Only clears the flag; it does not wait, so the current callback may still finish
            /// after Kill returns and Close continues.
            /// </summary>
            public void Kill()
            {
                m_bThisState = false;
            }//end of Kill

            /// <summary>
            /// Thread entry point: calls the callback, sleeps 10 ms and repeats until the flag is
            /// false; the flag is checked before each call, so after Kill at most the running pass
            /// completes.
            /// </summary>
            public void ThreadProc()
            {
                while (m_bThisState)
                {
                    m_callback();
                    // The 10 ms pause limits polling to roughly 100 device reads per second and
                    // yields the CPU between reads.
                    Thread.Sleep(10);
                }//end of while

            }//end of ThreadProc
        }

        #region propertys
        /// <summary>
        /// Backing fields for the setting properties; their initial values are what InitSetting
        /// sends to the device when nothing was set before Open.
        /// </summary>
        string _prefix = "";
        string _Suffix = "";
        string _soundfilepath = string.Empty;
        bool _playsounduse = true;
        bool _scanenable = true;
        /// <summary>
        /// Milliseconds passed to BBBarcodeSetTimeoutBetweenSameSymbol; 1000 means one second.
        /// </summary>
        int _timeoutbetweensymbol = 1000;
        bool _pushingtriggermode = true;
        /// <summary>
        /// Version caches filled on first successful read; an empty string means not yet read, so a
        /// read that threw is retried on the next get.
        /// </summary>
        string strAPIVersion = string.Empty;
        string strDecoderVersion = string.Empty;
        string strDriverVersion = string.Empty;
        #endregion
        /// <summary>
        /// Designer-style constructor: only sets size, colour and scaling; the device is not opened
        /// until Open is called.
        /// </summary>
        public BarcodeCamera()
        {
            InitializeComponent();
        }//end of constructor

        /// <summary>
        /// Registers with the container first so the container disposes this control, and Dispose
        /// in turn calls Close.
        /// </summary>
        public BarcodeCamera(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Set default
        /// </summary>
        public bool SetDefault()
        {
            // Resets device settings through the native call; returns true only on SC_SUCCESS, and
            // the cached property fields here are left unchanged.
            if (SC_SUCCESS == BBBarcodeSetDefault(m_nBarcodeHandle))
                return true;

            return false;
        }

        /// <summary>
        /// 설정된 값을 세팅합니다.
        /// </summary>
        private void InitSetting()
        {
            // Without a handle the setters below would call the device with a zero handle, so the
            // replay is skipped until Open succeeds.
            if (isOpen == false)
                return;

            // Each self-assignment reads the cached field and runs the setter, which pushes the
            // value to the device, applies it and saves it; SoundFilePath and SoundPlayUse only
            // touch fields, though the SoundFilePath getter fills in the default path first.
            Prefix = Prefix;
            Suffix = Suffix;
            SoundFilePath = SoundFilePath;
            SoundPlayUse = SoundPlayUse;
            ScanEnable = ScanEnable;
            DecodeMode = DecodeMode;
            DecodeOnTime = DecodeOnTime;
            PushingTriggerMode = PushingTriggerMode;
        }
        /// <summary>
        /// This method is not intendeed to be called by developer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
        public bool isOpen
        {
            // Reports only whether a nonzero handle is held; it does not query the device or the
            // worker thread.
            get
            {
                if (0 == m_nBarcodeHandle)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Opens the device and starts polling; returns false when BBBarcodeOpen yields zero,
        /// otherwise true.
        /// </summary>
        public bool Open(bool enableTrigger)
        {
            // 1. 인식 프로그램 강제 닫기
            IntPtr hFindWnd = WCE_FindWindow(null, "BarcodeApp");
            // The external application window is sent WM_CLOSE before the device is opened;
            // SendMessage waits for that window to handle the message before returning.
            WCE_SendMessage(hFindWnd, WM_CLOSE, 0, 0);

            // 2. 인식기 열기
            m_nBarcodeHandle = (int)BBBarcodeOpen(enableTrigger);

            // A zero handle leaves the control closed, with no thread started and no settings
            // replayed.
            if (m_nBarcodeHandle == 0)
            {
                return false;
            }

            // Already Thread is running to React barcode data.
            if (m_bThreadIsRunning == true)
            {
                // A reopen while the thread is still running returns here, so neither a new thread
                // nor InitSetting runs; the existing thread keeps polling through the shared
                // handle field.
                return true;
            }

            //콜백 델리게이트 설정 
            BarcodeCamCallbackFunc func = new BarcodeCamCallbackFunc(GetData);
            // The callback is bound to this instance's GetData, which reads m_nBarcodeHandle each
            // time, so the thread follows later handle changes.
            m_threadHandler = new BarcodeCamThread(m_nBarcodeHandle, func);
            // A plain foreground thread; it ends only after Close or Dispose calls Kill.
            Thread thread = new Thread(new ThreadStart(m_threadHandler.ThreadProc));
            // The flag is set before Start so that a second Open never sees false while the thread
            // is starting.
            m_bThreadIsRunning = true;
            thread.Start();//Start the thread to get the data from the device.
           
            // Settings are replayed after polling starts, so a scan can arrive before every cached
            // setting has reached the device.
            InitSetting();
            return true;
        }//end of Open

        public bool Close()
        {
            // Both checks test the same zero handle; calling Close on a closed control returns
            // false and changes nothing.
            if (m_nBarcodeHandle == 0)
                return false;

            if (isOpen == false)
                return false;

            if (m_bThreadIsRunning)
            {
                // Polling is stopped before the handle is released, though Kill does not wait for
                // the pass already in progress.
                m_threadHandler.Kill();
                m_bThreadIsRunning = false;
            }

            // The close status is ignored; the handle is cleared regardless, so the control always
            // reports closed afterwards.
            BBBarcodeClose(m_nBarcodeHandle);
            m_nBarcodeHandle = 0;
            // Repaints the control surface so that any preview image left on it is redrawn.
            this.Invalidate();

            return true;
        }

        /// <summary>
        /// Maps each listed eSymbology member to its own name, for example QRCODE to "QRCODE"; any
        /// value not listed falls to the default and also yields "NOTAPPLICABLE".
        /// </summary>
        private string GetBarcodeType(eSymbology type)
        {
            switch (type)
            {
                case eSymbology.NOTAPPLICABLE:
                    return "NOTAPPLICABLE";
                case eSymbology.UPC_A:
                    return "UPC_A";
                case eSymbology.UPC_E:
                    return "UPC_E";
                case eSymbology.UPC_E1:
                    return "UPC_E1";
                case eSymbology.EAN8:
                    return "EAN8";
                case eSymbology.EAN13:
                    return "EAN13";
                case eSymbology.SUPPLEMENTCODE:
                    return "SUPPLEMENTCODE";
                case eSymbology.UCC_COUPON_EXTENDED:
                    return "UCC_COUPON_EXTENDED";
                case eSymbology.CODE39:
                    return "CODE39";
                case eSymbology.CODE93:
                    return "CODE93";
                case eSymbology.CODE128:
                    return "CODE128";
                case eSymbology.INTERLEAVED2OF5:
                    return "INTERLEAVED2OF5";
                case eSymbology.INDUSTRIAL2OF5:
                    return "INDUSTRIAL2OF5";
                case eSymbology.CODABAR:
                    return "CODABAR";
                case eSymbology.KOREAN_POST:
                    return "KOREAN_POST";
                case eSymbology.CODE11:
                    return "CODE11";
                case eSymbology.MSI:
                    return "MSI";
                case eSymbology.CHINESE_POST:
                    return "CHINESE_POST";
                case eSymbology.RSS:
                    return "RSS";
                case eSymbology.PDF417:
                    return "PDF417";
                case eSymbology.ISBT128:
                    return "ISBT128";
                case eSymbology.IATA25:
                    return "IATA25";
                case eSymbology.TELEPEN:
                    return "TELEPEN";
                case eSymbology.MATRIX2OF5:
                    return "MATRIX2OF5";
                case eSymbology.COMPOSITE:
                    return "COMPOSITE";
                case eSymbology.DATAMATRIX:
                    return "DATAMATRIX";
                case eSymbology.MAXICODE:
                    return "MAXICODE";
                case eSymbology.AZTECCODE:
                    return "AZTECCODE";
                case eSymbology.MICROPDF:
                    return "MICROPDF";
                case eSymbology.QRCODE:
                    return "QRCODE";
                case eSymbology.TRIOPTICCODE:
                    return "TRIOPTICCODE";
                case eSymbology.PLESSEY:
                    return "PLESSEY";
                case eSymbology.CODE32:
                    return "CODE32";
                case eSymbology.POSICODE:
                    return "POSICODE";
                case eSymbology.JAPANESE_POST:
                    return "JAPANESE_POST";
                case eSymbology.AUSTRALIAN_POST:
                    return "AUSTRALIAN_POST";
                case eSymbology.BRITISH_POST:
                    return "BRITISH_POST";
                case eSymbology.CANADIAN_POST:
                    return "CANADIAN_POST";
                case eSymbology.NETHERLANDS_POST:
                    return "NETHERLANDS_POST";
                case eSymbology.POSTNET:
                    return "POSTNET";
                case eSymbology.OCR:
                    return "OCR";
                case eSymbology.AZTEC_MESA:
                    return "AZTEC_MESA";
                case eSymbology.CODE49:
                    return "CODE49";
                case eSymbology.CODABLOCK:
                    return "CODABLOCK";
                case eSymbology.PLANET:
                    return "PLANET";
                case eSymbology.TLC39:
                    return "TLC39";
                case eSymbology.STRAIGHT2OF5:
                    return "STRAIGHT2OF5";
                case eSymbology.CODE16K:
                    return "CODE16K";
                case eSymbology.DISCRETE2OF5:
                    return "DISCRETE2OF5";
                case eSymbology.UK_PLESSEY:
                    return "UK_PLESSEY";
                case eSymbology.AZTEC_RUNES:
                    return "AZTEC_RUNES";
                case eSymbology.USPS4CB:
                    return "USPS4CB";
                case eSymbology.IDTAG:
                    return "IDTAG";
                default:
                    return "NOTAPPLICABLE";
            } //End of switch(type)
        }//end of GetBarcodeType

        /// <summary>
        /// Custom accessors store handlers in _evtScan so GetData can test for subscribers without
        /// raising the event.
        /// </summary>
        public event BacodeScanEventHandler BacodeScan
        {
            // Synchronized locks on this instance, so adds and removes from different threads do
            // not lose each other's changes to the combined delegate.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                _evtScan = (BacodeScanEventHandler)Delegate.Combine(_evtScan, value);
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                _evtScan = (BacodeScanEventHandler)Delegate.Remove(_evtScan, value);
            }
        }

        private void SetText(string strData, string strType)
        {
            // On the worker thread InvokeRequired is true, so the call re-enters this method on
            // the text box's thread and returns; the event is then raised from there, not from the
            // worker.
            if (this.TxtData.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                TxtData.Invoke(d, new object[] { strData, strType });
                return;
            }//end of if
            // Keeps the last decoded text in the hidden text box before notifying subscribers.
            this.TxtData.Text = strData;

            ScanEventArgs ev = new ScanEventArgs();
            ev.ScanData = strData;
            ev.ScanType = strType;
            // Copied to a local so a handler removed on another thread between the null test and
            // the call cannot leave a null delegate to invoke.
            BacodeScanEventHandler evtScan = _evtScan;
            if (evtScan != null)
                evtScan(this, ev);
        }//end of SetText
        private void GetData()
        {
            // With no BacodeScan subscriber the device is not read at all, so scans made while
            // nothing is attached are left to the device.
            if (_evtScan != null)
            {
                // Raw read buffer of 4096 bytes; the same number is passed as both buffer size and
                // initial read size.
                byte[] rawData = new byte[4096];
                string strResult = "";
                string strType = "";

                int rawBufSize = 4096;
                int rawReadSize = 4096;
                eSymbology type = eSymbology.NOTAPPLICABLE;
                // Fallback buffer for the text variant, used only when the raw call throws; its
                // capacity, normally 1024, is passed as the buffer size.
                StringBuilder data = new StringBuilder(1024);
                int nCapacity = data.Capacity;
                int readSize = 0;

                uint uRet = 0;

                try
                {
                    // Tried first; a non-success status returns without raising anything, while an
                    // exception such as a missing export moves on to the text variant in the catch
                    // block.
                    uRet = BBBarcodeGetDecodeDataNTypeRaw(m_nBarcodeHandle, rawData, ref type, rawBufSize, ref rawReadSize);

                    if (uRet == SC_SUCCESS)
                    {
                        // The whole 4096-byte buffer is decoded, then null characters are removed
                        // and outer whitespace trimmed; for example bytes for "ABC " followed by
                        // zeros become "ABC".
                        strResult = System.Text.Encoding.Default.GetString(rawData).Replace("\0", "").Trim();
                        strType = GetBarcodeType(type);

                        // The sound is played on the worker thread before SetText marshals the
                        // result to the UI, using the path SoundFilePath supplies.
                        if (SoundPlayUse)
                        {
                            Sound playsound = new Sound(SoundFilePath);
                            playsound.Play();
                        }
                    }
                    else
                    {
                        // A failed read is the normal idle case when no barcode was scanned, so
                        // the loop just tries again after its 10 ms sleep.
                        return;
                    }
                }
                catch
                {
                    // Text variant used only after the raw call threw; if it also fails, no event
                    // is raised for this pass.
                    if (BBBarcodeGetDecodeDataNType(m_nBarcodeHandle, data, ref type, nCapacity, ref readSize) == SC_SUCCESS)
                    {
                        strResult = data.ToString();
                        strType = GetBarcodeType(type);

                        if (SoundPlayUse)
                        {
                            Sound playsound = new Sound(SoundFilePath);
                            playsound.Play();
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Reached only after a successful read on either path, so subscribers never
                // receive an empty failed read.
                SetText(strResult, strType);
            }
        }//end of GetData

        /// <summary>
        /// Use Virtual Wedge 상태값을 반환합니다.
        /// </summary>
        public bool GetVirtualWedgeState()
        {
            // Barcode driver가 열려 있지 않으면 열어서 가져옵니다..
            if (isOpen == false)
            {
                // When closed, the device is opened just for this query and closed again, leaving
                // the control in the state it was found.
                bool useVirtualWedge = false;

                // Opened with trigger enabled, unlike Open, which takes the caller's choice.
                m_nBarcodeHandle = (int)BBBarcodeOpen(true);	//인식기하나만 쓸때

                if (m_nBarcodeHandle == 0)
                {
                    return false;
                }


                useVirtualWedge = BBBarcodeGetVirtualWedge(m_nBarcodeHandle);
                // On a failed close the method returns false before the handle is reset, so the
                // open handle remains stored.
                if (BBBarcodeClose(m_nBarcodeHandle) != SC_SUCCESS)
                {
                    return false;
                }
                m_nBarcodeHandle = 0;

                // Returned only after the temporary handle is released and reset to zero.
                return useVirtualWedge;
            }
            else
            {
                // 열려있으면 현재 상태를 반환합니다..
                bool useVirtualWedge = BBBarcodeGetVirtualWedge(m_nBarcodeHandle);
                // When already open, the query uses the live handle and leaves it open.
                return useVirtualWedge;
            }
        }

        /// <summary>
        /// 인식기 프로그램에서 Use Virtual Wedge 설정값을 변경한뒤 Xml 파일에 저장하고, 
        /// 인식기 프로그램을 닫아줍니다. 그리고 해당 인식기 프로그램을 다시 실행합니다. 
        /// </summary>		
        public bool SetVirtualWedgeState(bool useVirtualWedge)
        {
            // Enabling and disabling follow different paths because the external application is
            // restarted only when enabling from the closed state.
            if (useVirtualWedge)
            {
                //Virtual Wedge를 사용하도록 설정합니다.
                if (isOpen == false)
                {
                    //인식기가 열려 있지않으면 열어서 설정합니다.
                    if (0 == (m_nBarcodeHandle = (int)BBBarcodeOpen(true)))	//인식기하나만 쓸때
                    {
                        return false;
                    }

                    // The change is written to the device and then saved to the settings file; the
                    // control's own fields do not track the wedge state.
                    if (BBBarcodeSetVirtualWedge(m_nBarcodeHandle, useVirtualWedge) != SC_SUCCESS)
                    {
                        return false;
                    }

                    // BBBarcodeXmlFileSave returns bool rather than a status code, so failure is
                    // tested against false.
                    if (BBBarcodeXmlFileSave(m_nBarcodeHandle) == false)
                    {
                        return false;
                    }

                    //For setting stores changed.
                    if (BBBarcodeClose(m_nBarcodeHandle) != SC_SUCCESS)
                    {
                        return false;
                    }
                    m_nBarcodeHandle = 0;

                    // The half-second pause comes between closing the device and launching the
                    // external application, giving the close time to finish first.
                    Thread.Sleep(500);

                    //Call the BarcodeApp.
                    System.IO.FileInfo fiBarcodeApp = new System.IO.FileInfo(@"\ProgramStore\BarcodeApp.exe");
                    // The start info is filled before the path is chosen; the first location is
                    // tried, then the program subfolder, and if neither exists the method returns
                    // false without launching anything.
                    System.Diagnostics.ProcessStartInfo BarcodeApp = new System.Diagnostics.ProcessStartInfo();
                    BarcodeApp.Arguments = "";
                    BarcodeApp.UseShellExecute = false;
                    BarcodeApp.Verb = "";
                    BarcodeApp.WorkingDirectory = "";

                    if (fiBarcodeApp.Exists)
                    {
                        BarcodeApp.FileName = @"\ProgramStore\BarcodeApp.exe";
                    }
                    else
                    {
                        System.IO.FileInfo fiBarcodeAppNew = new System.IO.FileInfo(@"\ProgramStore\program\BarcodeApp.exe");
                        if (fiBarcodeAppNew.Exists)
                        {
                            BarcodeApp.FileName = @"\ProgramStore\program\BarcodeApp.exe";
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // A launch failure is swallowed, so the method still returns true once the
                    // setting has been saved.
                    try
                    {
                        System.Diagnostics.Process.Start(BarcodeApp);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    //인식기가 열려있으면 바로 설정합니다.
                    //Use Virtual Wedge를 사용하도록 설정합니다.
                    if (BBBarcodeSetVirtualWedge(m_nBarcodeHandle, useVirtualWedge) != SC_SUCCESS)
                    {
                        return false;
                    }

                    if (BBBarcodeXmlFileSave(m_nBarcodeHandle) == false)
                    {
                        return false;
                    }
                }
            }
            else
            {
                //Virtual Wedge를 사용안하도록 설정합니다.
                if (isOpen == false)
                {
                    //인식기 프로그램을 닫은 후 인식기를 열어서 설정합니다.
                    IntPtr hFindWnd = WCE_FindWindow(null, "BarcodeApp");
                    // Before disabling from the closed state, the external application's window is
                    // closed so this control can open the device itself.
                    WCE_SendMessage(hFindWnd, WM_CLOSE, 0, 0);

                    // Opens a temporary handle, writes and saves the setting, then closes and
                    // resets the handle, the same sequence as GetVirtualWedgeState.
                    if (0 == (m_nBarcodeHandle = (int)BBBarcodeOpen(true)))	//인식기하나만 쓸때
                    {
                        return false;
                    }

                    if (BBBarcodeSetVirtualWedge(m_nBarcodeHandle, useVirtualWedge) != SC_SUCCESS)
                    {
                        return false;
                    }

                    //For setting barcode option
                    if (BBBarcodeXmlFileSave(m_nBarcodeHandle) == false)
                    {
                        return false;
                    }

                    if (BBBarcodeClose(m_nBarcodeHandle) != SC_SUCCESS)
                    {
                        return false;
                    }
                    // The external application is not restarted on this path, unlike the enabling
                    // path.
                    m_nBarcodeHandle = 0;
                }
                else
                {
                    //인식기가 열려있으면 바로 설정합니다.	
                    if (BBBarcodeSetVirtualWedge(m_nBarcodeHandle, useVirtualWedge) != SC_SUCCESS)
                    {
                        return false;
                    }

                    if (BBBarcodeXmlFileSave(m_nBarcodeHandle) == false)
                    {
                        return false;
                    }

                }

                // Every failure above returns false early, so reaching either return means the
                // setting was written and saved.
                return true;
            }

            return true;
        }

        /// <summary>
        /// Hidden from editor IntelliSense; only PreviewStart reads these, and only on its
        /// non-legacy layout branches.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Offset_X
        {
            get { return _offset_x; }
            set { _offset_x = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Offset_Y
        {
            get { return _offset_y; }
            set { _offset_y = value; }
        }

        /// <summary>
        /// Set the barcode prefix string to our barcode framework's string variable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue("")]
        public string Prefix
        {
            // Returns the cached field, not a value read back from the device.
            get
            {
                return _prefix;
            }
            set
            {
                try
                {
                    // The field is stored before the native call, so the getter reports the new
                    // value even when the device call fails or throws.
                    _prefix = value;

                    // On success the setting is applied with BBBarcodeUpdateSetting and then
                    // persisted with BBBarcodeXmlFileSave; on failure neither runs.
                    if (SC_SUCCESS != BBBarcodeSetPrefix(m_nBarcodeHandle, _prefix))
                        return;

                    BBBarcodeUpdateSetting(m_nBarcodeHandle);
                    BBBarcodeXmlFileSave(m_nBarcodeHandle);
                }
                catch (Exception)
                { }
            }//end of Set property
        }//end of Property

        /// <summary>
        /// Set the barcode suffix string to our barcode framework's string variable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue("")]
        public string Suffix
        {
            get
            {
                return _Suffix;
            }
            set
            {
                try
                {
                    // Same store-then-apply-then-save pattern as Prefix; the early return after a
                    // failed save has no further step to skip.
                    _Suffix = value;

                    if (SC_SUCCESS != BBBarcodeSetSuffix(m_nBarcodeHandle, _Suffix))
                        return;

                    BBBarcodeUpdateSetting(m_nBarcodeHandle);
                    if (BBBarcodeXmlFileSave(m_nBarcodeHandle) == false)
                        return;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// 바코드 스캔후 재생할 음악 파일 경로입니다.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue("barcode.wav")]
        public string SoundFilePath
        {
            get
            {
                // An empty field means no path was set, so a default is chosen on first read and
                // stored for later reads.
                if (_soundfilepath == string.Empty)
                {
                    #region 바코드 스캔후 재생할 음악 파일 경로입니다.
                    // The OS minor version picks between two default folders: minor 0 gives the
                    // PocketStore path, any other minor gives the ProgramStore path.
                    if (Environment.OSVersion.Version.Minor == 0)
                        _soundfilepath = @"\PocketStore\data\barcode.wav";
                    else
                        _soundfilepath = @"\ProgramStore\data\barcode.wav";
                    #endregion
                }

                return _soundfilepath;
            }
            set
            {
                _soundfilepath = value;
            }
        }

        /// <summary>
        /// 바코드 스캔후 소리를 재생할지 여부입니다.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(true)]
        public bool SoundPlayUse
        {
            // Read on the worker thread by GetData for every successful scan; no device call is
            // involved.
            get
            {
                return _playsounduse;
            }
            set
            {
                _playsounduse = value;
            }
        }

        /// <summary>
        /// 스캔기능을 제어하는 속성입니다.
        /// true = 스캔기능 on
        /// false = 스캔기능 off
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(true)]
        public bool ScanEnable
        {
            get
            {
                return _scanenable;
            }
            set
            {
                try
                {
                    // Passed to BBBarcodeScanEnable as is; the getter returns the cached value
                    // even if the device call failed.
                    _scanenable = value;

                    if (SC_SUCCESS != BBBarcodeScanEnable(m_nBarcodeHandle, _scanenable))
                        return;

                    BBBarcodeUpdateSetting(m_nBarcodeHandle);
                    BBBarcodeXmlFileSave(m_nBarcodeHandle);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// 인식 모드를 설정한다.
        ///     0   MODE_CONTINUE
        ///     1   MODE_SINGLE
        ///     2   MODE_MULTI
        ///     3   MODE_ALTERNATE
        ///     4   MODE_BLINKING
        ///     5   MODE_SOFT
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(eTriggerMode.MODE_CONTINUOUS)]
        public eTriggerMode DecodeMode
        {
            // Returns the cached mode; the setter forwards the enum value to the device unchanged.
            get { return _decodemode; }
            set
            {
                try
                {
                    // Cached before the native call; InitSetting resends this value after each
                    // successful Open.
                    _decodemode = value;

                    if (SC_SUCCESS != BBBarcodeSetDecodeMode(m_nBarcodeHandle, _decodemode))
                        return;

                    BBBarcodeUpdateSetting(m_nBarcodeHandle);
                    BBBarcodeXmlFileSave(m_nBarcodeHandle);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// 바코드 데이터를 제어하기 위한 속성 입니다.
        /// multi 모드에서만 사용합니다.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue("1000")]
        public int TimeoutBetweenSymbol
        {
            get
            {
                return _timeoutbetweensymbol;
            }
            set
            {
                try
                {
                    // Milliseconds; with the default 1000, the same symbol is held back for one
                    // second between reads, per the native parameter's name.
                    _timeoutbetweensymbol = value;
                    if (SC_SUCCESS != BBBarcodeSetTimeoutBetweenSameSymbol(m_nBarcodeHandle, _timeoutbetweensymbol))
                        return;
                    BBBarcodeUpdateSetting(m_nBarcodeHandle);
                    BBBarcodeXmlFileSave(m_nBarcodeHandle);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// 바코드 데이터를 디코딩할 시간을 지정합니다.
        /// (단위 : 0.1초 ~ 25.5초)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue("0")]
        public int DecodeOnTime
        {
            get { return _decodeontime; }
            set
            {
                try
                {
                    // Tenths of a second, so a value of 30 asks the device for 3.0 seconds of
                    // decode time.
                    _decodeontime = value;

                    if (SC_SUCCESS != BBBarcodeSetDecodeOnTime(m_nBarcodeHandle, _decodeontime))
                        return;

                    BBBarcodeUpdateSetting(m_nBarcodeHandle);
                    BBBarcodeXmlFileSave(m_nBarcodeHandle);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// 바코드 인식 시 트리거의 누름, 땜 상황을 대처하는 기능입니다.
        /// 기본값은 true 입니다.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DefaultValue(true)]
        public bool PushingTriggerMode
        {
            get
            {
                return _pushingtriggermode;
            }
            set
            {
                try
                {
                    _pushingtriggermode = value;
                    // The device takes a byte, so true is sent as 1 and false as 0.
                    Byte bytevalue = 0;
                    if (_pushingtriggermode == true)
                        bytevalue = 1;
                    else
                        bytevalue = 0;

                    if (SC_SUCCESS != BBBarcodeSetPushingTriggerMode(m_nBarcodeHandle, bytevalue))
                        return;

                    BBBarcodeUpdateSetting(m_nBarcodeHandle);
                    BBBarcodeXmlFileSave(m_nBarcodeHandle);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Stops barcode scanning or starts barcode scanning using software(soft	 trigger mode for internal imager only).
        /// </summary>
        public bool Trigger
        {
            // Reads the live trigger state from the device each time; any exception, including a
            // missing library, reads as false.
            get
            {
                try
                {
                    return BBBarcodeGetTriggerState(m_nBarcodeHandle);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // Nothing is cached here and any exception is swallowed, so a failed set gives no
            // signal to the caller.
            set { try { BBBarcodeSetTrigger(m_nBarcodeHandle, value); } catch (Exception) { } }
        }

        /// <summary>
        /// Get the barcode static library version.
        /// STRING MaxLength 256
        /// </summary>
        public string APIVersion
        {
            // Cached after the first non-empty result: success stores the device string, a failing
            // status stores "0.0", and an exception leaves it empty so the next get asks the
            // device again.
            get
            {
                // API Version은 초기 설정 Device에서 사용되지 않아 Error 납니다.
                // Error가 나지 않도록 처리해 둠.

                if (strAPIVersion == string.Empty)
                {
                    try
                    {
                        System.Text.StringBuilder outval = new System.Text.StringBuilder(256);
                        // The 256-character buffer receives the revision text; the call uses the
                        // current handle, so reading before Open passes a zero handle.
                        if (BBBarcodeGetRevision(m_nBarcodeHandle, eRevision.API, outval) == SC_SUCCESS)
                        {
                            strAPIVersion = outval.ToString();
                        }
                        else
                        {
                            // "0.0" is cached for a failing status, so later gets return it
                            // without calling the device again.
                            strAPIVersion = "0.0";
                        }
                    }
                    catch (Exception)
                    {
                        strAPIVersion = string.Empty;
                    }

                }

                return strAPIVersion;
            }
        }

        /// <summary>
        /// Get the barcode decoder library version.
        /// STRING MaxLength 16
        /// </summary>
        public string DecoderVersion
        {
            get
            {
                // Same caching rule as APIVersion, asking the device for the decoder revision
                // instead.
                if (strDecoderVersion == string.Empty)
                {
                    try
                    {
                        System.Text.StringBuilder outval = new System.Text.StringBuilder(256);
                        if (BBBarcodeGetRevision(m_nBarcodeHandle, eRevision.DECODER, outval) == SC_SUCCESS)
                        {
                            strDecoderVersion = outval.ToString();
                        }
                        else
                        {
                            strDecoderVersion = "0.0";
                        }
                    }
                    catch (Exception)
                    {
                        strDecoderVersion = string.Empty;
                    }
                }

                return strDecoderVersion;
            }
        }

        /// <summary>
        /// Get the barcode driver version.
        /// STRING MaxLength 16
        /// </summary>
        public string DriverVersion
        {
            get
            {
                // Same caching rule as APIVersion, asking the device for the driver revision.
                if (strDriverVersion == string.Empty)
                {
                    try
                    {
                        System.Text.StringBuilder outval = new System.Text.StringBuilder(256);
                        if (BBBarcodeGetRevision(m_nBarcodeHandle, eRevision.DRIVER, outval) == SC_SUCCESS)
                        {
                            strDriverVersion = outval.ToString();
                        }
                        else
                        {
                            strDriverVersion = "0.0";
                        }
                    }
                    catch (Exception)
                    {
                        strDriverVersion = string.Empty;
                    }
                }
                return strDriverVersion;
            }
        }

        /// <summary>
        /// Starts the imager's live stream over this control's area and returns the start call's
        /// status cast to int; the init status is overwritten and not returned.
        /// </summary>
        public int PreviewStart()
        {
            // The stream is initialised with a fixed 240 by 320 rectangle, a skip count of 1 and
            // flip on, before the display rectangle is computed from the control.
            RECT imagerRect = new RECT();
            imagerRect.left = 0;
            imagerRect.right = 240;
            imagerRect.top = 0;
            imagerRect.bottom = 320;

            ulong uRet;
            uRet = BBBarcodeImagerStreamInit(m_nBarcodeHandle, 1, ref imagerRect, true);

            // Form.FormBorderStyle.None = 0,
            bool hasBorder = this.FindForm().FormBorderStyle != FormBorderStyle.None;

            // The rectangle follows the control's position; for a control at (10, 40) sized 200 by
            // 150 with zero offsets it is left 10, right 210, top 40, bottom 190.
            if (hasBorder == true)
            {
                // This tests the runtime version's minor number; when it is 0 the rectangle is
                // shifted by fixed amounts instead of Offset_X and Offset_Y, so the example above
                // becomes left 11, right 210, top 64, bottom 214.
                if (Environment.Version.Minor == 0)
                {
                    imagerRect.left = this.Location.X + 1;
                    imagerRect.right = this.Location.X + this.Width;
                    imagerRect.top = this.Location.Y + 26 - 2; //Height Of Top Menu in PPC
                    imagerRect.bottom = this.Bottom + 26 - 2;
                }
                else
                {
                    // On a bordered form with a nonzero runtime minor version, the rectangle is
                    // the same as the borderless case.
                    imagerRect.left = this.Location.X + Offset_X;
                    imagerRect.right = this.Location.X + this.Width + Offset_X;
                    imagerRect.top = this.Location.Y + Offset_Y;
                    imagerRect.bottom = this.Bottom + Offset_Y;
                }
            }
            else
            {
                imagerRect.left = this.Location.X + Offset_X;
                imagerRect.right = this.Location.X + this.Width + Offset_X;
                imagerRect.top = this.Location.Y + Offset_Y;
                imagerRect.bottom = this.Bottom + Offset_Y;
            }

            // The start call receives the rectangle by reference, so the native side may update
            // it.
            uRet = BBBarcodeImagerStreamStart(m_nBarcodeHandle, ref imagerRect);
            return (int)uRet;

        }

        public int PreviewStop()
        {
            ulong uRet;
            // Stops the stream and invalidates the control so its surface is repainted over the
            // last streamed frame.
            uRet = BBBarcodeImagerStreamStop(m_nBarcodeHandle);
            this.Invalidate();
            return (int)uRet;
        }

        public int PreviewCapture(string strFileName, int nWidth, int nHeight, bool bAutoSave)
        {
            ulong uRet;

            // Passes the file name, size and auto-save flag straight to the native capture; the
            // uint status is cast to int for the caller.
            uRet = BBBarcodeImagerStreamCapture(m_nBarcodeHandle, strFileName, nWidth, nHeight, bAutoSave);

            return (int)uRet;
        }


        protected override void Dispose(bool disposing)
        {
            // Close runs whether disposing is true or false, so the worker thread is told to stop
            // and the device handle is released when the control is disposed.
            if (disposing && components != null)
                components.Dispose();
            Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only appearance and size; no device work happens here, so constructing the control
        /// never touches the scanner.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BarcodeCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Name = "BarcodeCamera";
            this.Size = new System.Drawing.Size(200, 150);
            this.ResumeLayout(false);

        }//end of InitializeComponent
    }//end of BarcodeCamera class

    /// <summary>
    /// Imager rectangle in pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        /// <summary>
        /// Field order must stay left, top, right, bottom because sequential layout passes the
        /// struct to the native stream calls in exactly this order.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Imager exposure settings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ExposureSettings
    {
    }
}//end of namespace
