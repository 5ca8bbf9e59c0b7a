namespace Pelbevik.TELVINIA.v35 {
    using System.Resources;
    using System.Windows.Forms;
    
    
    public class BarcodeCamera : UserControl {

        public delegate void SetTextCallback(string strData, string strType);

        /// <summary>
        ///      Gets a value indicating the open or closed status of the Bacode Device.
        ///  </summary>
        /// <remarks>
        ///   This value is read only.<br/>
        ///  If Returned value is TRUE, BARCODE_CAMERA is opened.<br/>
        ///  If Returned value is FALSE, BARCODE_CAMERA is not opened.<br/>
        /// </remarks>
        public bool isOpen {
            get;
        }
        
        /// <summary>
        ///      Position set horizontal camera of the barcode reader module.<br/>
        ///  </summary>
        /// <remarks>
        ///  The setting value is 0 or greater.
        /// </remarks>
        public int Offset_X {
            set {
            }
        }
        
        /// <summary>
        ///      Position set vertical camera of the barcode reader module.<br/>
        ///  </summary>
        /// <remarks>  
        ///   The setting value is 0 or greater.
        /// </remarks>
        public int Offset_Y {
            set {
            }
        }
        
        public event BacodeScanEventHandler BacodeScan;

        /// <summary>
        ///      Sets the prefix of the scan data.
        ///  </summary>
        public string Prefix {
            set {
            }
        }
        
        /// <summary>
        ///      Sets the suffix of the scan data.
        ///  </summary>
        public string Suffix {
            set {
            }
        }
        
        /// <summary>
        ///      Sound file path to play when gets the scan data.
        ///  </summary>
        /// <remarks>
        ///  Default value is "".  
        /// </remarks>
        public string SoundFilePath {
            set {
            }
        }
        
        /// <summary>
        ///      Get Sound Play Or Not Function enable and disable.
        ///  </summary>
        /// <remarks>
        ///   Default Value is FALSE.
        /// </remarks>
        public bool SoundPlayUse {
            set {
            }
        }
        
        /// <summary>
        ///      Get Scan Enable or disable function enable and disable.
        ///  </summary>
        /// <remarks>
        ///   Default Value is TRUE, if scan is disable, dont come data of Barcode.
        /// </remarks>
        public bool ScanEnable {
            set {
            }
        }
        
        /// <summary>
        ///      Gets a decode mode related to barcode device.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        /// 
        ///  VALUES
        /// 
        ///  eTriggerMode.Manual      : 
        ///          A mode waiting for pressing trigger button of barcode device.
        ///  eTriggerMode.Continuous  : 
        ///          A mode scanning the barcode continuously without pressing trigger button of barcode device.
        ///  eTriggerMode.Flash       : 
        ///          A mode scanning the barcode only once after 3 second delayed by pressing trigger button of barcode device. 
        ///  eTriggerMode.Usb         : 
        ///          A mode scanning the barcode in Usb Mode.
        ///  eTriggerMode.Flotning    : 
        ///          A mode setting Automatic of barcode device after 3 second delayed by pressing trigger button of barcode device.
        /// 
        /// </remarks>
        public eTriggerMode DecodeMode {
            set {
            }
        }
        
        /// <summary>
        ///      Gets the time-out interval in milliseconds.
        ///  </summary>
        /// <remarks>
        ///  When eTriggerMode.Continuous method , interval time between scans.
        /// </remarks>
        public int TimeoutBetweenSymbol {
            set {
            }
        }
        
        /// <summary>
        ///      Scanning continuous time of barcode scanner.
        ///  </summary>
        /// <remarks>
        ///  setting value between 0 ~ 99(unit is 100 microsecond).
        ///  100 means that scanning continuous time is 10,000 microsecond.
        /// 
        ///  when scanning continuous time declare 0, set as 100.
        /// </remarks>
        public int DecodeOnTime {
            set {
            }
        }
        
        /// <summary>
        ///      Gets usage of a side button in an decode mode that is eTriggerMode.Manual and eTriggerMode.Flash.
        ///  </summary>
        /// <remarks>
        ///  TRUE : Pushing method.
        ///  FALSE : Toggling method.
        /// 
        ///  Default value is FALSE.
        /// </remarks>
        public bool PushingTriggerMode {
            set {
            }
        }
        
        protected override void Dispose(bool disposing) {
        }
    }
}
