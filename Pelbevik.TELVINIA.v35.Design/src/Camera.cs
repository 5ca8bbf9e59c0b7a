namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using System.Resources;
    using System.Windows.Forms;
    using Microsoft.CompactFramework.Design;
    
    
    [ToolboxBitmap("Pelbevik.TELVINIA.v35.Camera")]
    [Description("Represents controls in camera.")]
    [DesktopCompatible(true)]
    public class Camera : UserControl {
        
        [Description("Gets or sets a value of Offset_X.")]
        [CategoryAttribute("Settings")]
        public int Offset_X {
            set {
            }
        }
        
        [Description("Gets or sets a value of Offset_X.")]
        [CategoryAttribute("Settings")]
        public int Offset_Y {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the rotation level of the preview value.
        ///  </summary>
        [CategoryAttribute("Settings")]
        [Description("Gets or sets a value of PreviewRotation.")]
        public CameraPreviewRotation PreviewRotation {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the zoom level of the preview value.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///sets : default value is NORMAL. 
        ///
        ///VALUES
        ///pcda_PREVIEW_ZOOM_x1             : Normal 1x
        ///pcda_PREVIEW_ZOOM_x2             : Zoom 2x
        ///pcda_PREVIEW_ZOOM_x3             : Zoom 3x
        /// </remarks>
        [CategoryAttribute("Settings")]
        [Description("Gets or sets a value of PreviewZoom.")]
        public CameraPreviewZoom PreviewZoom {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets a value of CaptureFilename.
        ///  </summary>
        [Description("Gets or sets a value of CaptureFileName.")]
        [CategoryAttribute("Settings")]
        public string CaptureFileName {
            set {
            }
        }
        
        [Description("Gets or sets a value of CaptureFilePath.")]
        [CategoryAttribute("Settings")]
        public string CaptureFilePath {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the flash option value.
        ///  </summary>
        /// <remarks>
        ///<font color="#FF0000" size="3">CaptureStrobeOn</font><br/>
        ///CaptureStrobeOn :<font size="2">default value is FALSE</font>
        ///<br/>TRUE : flash on.
        ///FALSE : flash off.
        /// </remarks>
        [Description("Gets or sets a value of CaptureStrobeOn.")]
        [CategoryAttribute("Settings")]
        public bool CaptureStrobeOn {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the contrast level of the camera.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is pcdaCONTRAST_MIN. 
        ///
        ///VALUES
        ///pcdaCONTRAST_MIN   :    Minimum
        ///pcdaCONTRAST_1LEVEL:    1Level
        ///pcdaCONTRAST_2LEVEL:    2Level
        /// </remarks>
        [CategoryAttribute("Settings")]
        [Description("Gets or sets a value of Contrast.")]
        public uint Contrast {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the saturation level of the camera.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is pcdaSATURATION_MIN. 
        ///
        ///VALUES
        ///pcdaSATURATION_MIN     :    Minimum
        ///pcdaSATURATION_1LEVEL  :    1Level
        ///pcdaSATURATION_2LEVEL  :    2Level
        ///pcdaSATURATION_3LEVEL  :    3Level
        ///pcdaSATURATION_4LEVEL  :    4Level
        ///pcdaSATURATION_5LEVEL  :    5Level
        ///pcdaSATURATION_6LEVEL  :    6Level
        ///pcdaSATURATION_7LEVEL  :    7Level
        /// </remarks>
        [Description("Gets or sets a value of Saturation.")]
        [CategoryAttribute("Settings")]
        public uint Saturation {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the brightness level of the camera.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is Normal. 
        ///
        ///VALUES
        ///
        ///MINUS2     :    Minimum
        ///MINUS1     :    1Level
        ///Normal     :    Normal
        ///PLUS1      :    +1Level
        ///PLUS2      :    +2Level
        /// </remarks>
        [Description("Gets or sets a value of Brightness.")]
        [CategoryAttribute("Settings")]
        public CameraBrightness Brightness {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the quality level of the image.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is Q100.
        ///
        ///VALUES
        ///
        ///Q40     :    Clear
        ///Q65     :    Bright
        ///Q85     :    Clean
        ///Q100    :    Clearer
        /// </remarks>
        [Description("Gets or sets a value of ImageQuality.")]
        [CategoryAttribute("Settings")]
        public CameraImageQuality ImageQuality {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the effect value of the image.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is NONE.
        ///
        ///VALUES
        ///
        ///NONE     :    Normal Image
        ///SEPIA    :    SEPIA (Black&amp;White)
        ///ANTIQUE  :    Antique Image
        ///SKETCH   :    Sketch Image
        ///NEGTIVE  :    Negative Image
        ///AOKI     :    Blue Tune
        ///RED      :    Red Tune
        ///YELLOW   :    Yellow Tune
        ///JADE     :    Green Tune
        /// </remarks>
        [Description("Gets or sets a value of Effect.")]
        [CategoryAttribute("Settings")]
        public CameraEffect Effect {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the WhiteBalance the value.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        /// 
        ///  default value is pcdaWB_AUTO.
        ///
        /// VALUES
        /// 
        ///  AUTO         :   Normal
        ///  DAYLIGHT     :   Daylight Mode
        ///  CLOUDY       :   Cloudy Mode
        ///  TUNGSTEN     :   Tungsten Mode (incandescent light)
        ///  FLUORESCENT1 :   Fluorescent-1 Mode
        ///  FLUORESCENT2 :   Fluorescent-2 Mode
        ///  FLASH        :   Flash Mode
        /// </remarks>
        [CategoryAttribute("Settings")]
        [Description("Gets or sets a value of WhiteBalance.")]
        public CameraWhiteBalance WhiteBalance {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the rotation level of the image.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is Normal.
        ///
        ///VALUES
        ///
        ///Normal     :    No rotation
        ///Horizontal :    Horizontal flip
        ///Vertical   :    Vertical flip
        ///Hor_Ver    :    Horizontal &amp; Vertical
        /// </remarks>
        [Description("Gets or sets a value of Flip.")]
        [CategoryAttribute("Settings")]
        public CameraFlip Flip {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets a frame rate the camera.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is pcdaFR_NORMAL. 
        ///
        ///<font color="#FF0000" size="3">VALUES</font>
        ///
        ///<font color="#0000FF" size="3">pcdaFR_NORMAL</font>   :   Normal Frame Rate
        ///<font color="#0000FF" size="3">pcdaFR_MINUS1</font>   :   -1 Frame Rate
        /// </remarks>
        [Description("Gets or sets a value of FrameRate.")]
        [CategoryAttribute("Settings")]
        public CameraFrameRate FrameRate {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the rotation of the preview and captured image.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is ROTATION_0.
        ///
        ///VALUES
        ///
        ///ROTATION_0       :        No rotation
        ///ROTATION_90      :        Rotation 90deg.
        ///ROTATION_180     :        Rotation 180deg.
        ///ROTATION_270     :        Rotation 270deg.
        /// </remarks>
        [Description("Gets or sets a value of Rotataion.")]
        [CategoryAttribute("Settings")]
        public CameraRotation Rotataion {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the resolution level of the image.
        ///  </summary>
        /// <remarks>
        ///<font color="#FF0000" size="3">VALUES</font>
        ///
        ///<font color="#0000FF" size="3">pcdaRESOLUTION_320x240</font>     : 320x240
        ///<font color="#0000FF" size="3">pcdaRESOLUTION_640x480</font>       : 640x480
        ///<font color="#0000FF" size="3">pcdaRESOLUTION_800x600</font>       : 800x600
        ///<font color="#0000FF" size="3">pcdaRESOLUTION_1024x768</font>     : 1024x768
        ///<font color="#0000FF" size="3">pcdaRESOLUTION_1280x960</font>     : 1280x960
        ///<font color="#0000FF" size="3">pcdaRESOLUTION_1600x1200</font> : 1600x1200
        /// </remarks>
        [Description("Gets or sets a value of Resolution.")]
        [CategoryAttribute("Settings")]
        public CameraResolution Resolution {
            set {
            }
        }
        
        /// <summary>
        ///      Sound file path to play when gets the scan data.
        ///  </summary>
        /// <remarks>
        ///  Default value is "".  
        /// </remarks>
        [Description("Gets or sets a value of SoundFilePath.")]
        [CategoryAttribute("Settings")]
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
        [Description("Gets or sets a value of SoundPlayUse.")]
        [CategoryAttribute("Settings")]
        public bool SoundPlayUse {
            set {
            }
        }
        
        /// <summary>
        ///      Save Name Or Not.
        ///  </summary>
        /// <remarks>
        ///   Default Value is FALSE.
        ///   Value TRUE, apply name for Save Image with True
        /// </remarks>
        [Description("Gets or sets a value of CaptureUserSaveMode.")]
        [CategoryAttribute("Settings")]
        public bool CaptureUserSaveMode {
            set {
            }
        }
        
        protected override void Dispose(bool disposing) {
        }
        
        
        /// <summary>
        ///      Open.
        ///  </summary>
        public void Open() {
        }
        
        
        /// <summary>
        ///      Close.
        ///  </summary>
        public void Close() {
        }
        
        
        /// <summary>
        ///      PreviewStart.
        ///  </summary>
        public void PreviewStart() {
        }
        
        
        /// <summary>
        ///      PreviewStop.
        ///  </summary>
        public void PreviewStop() {
        }
        
        
        /// <summary>
        ///      PreviewCapture.
        ///  </summary>
        public void PreviewCapture() {
        }
        
        
        /// <summary>
        ///      PreviewPause.
        ///  </summary>
        public void PreviewPause() {
        }
        
        
        /// <summary>
        ///      PreviewResume.
        ///  </summary>
        public void PreviewResume() {
        }
    }
}
