/*
 * Declares the barcode reader's public surface for the Compact Framework designer. Class
 * attributes supply its toolbox image, description and desktop compatibility, and each Settings
 * property carries a category and description for design-time display. Setters store nothing,
 * get-only properties are never assigned, and the scan event is not raised anywhere in this class.
 */
namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using Microsoft.CompactFramework.Design;
    
    
    [ToolboxBitmapAttribute("Pelbevik.TELVINIA.v35.Barcode")]
    [DescriptionAttribute("Represents controls in the barcode device.")]
    [DesktopCompatibleAttribute(true)]
    public class Barcode : Component {
        /// <summary>
        /// Delegate signature taking a data string and a type string; callers refer to it as
        /// Barcode.SetTextCallback.
        /// </summary>
        public delegate void SetTextCallback(string strData, string strType);

        /// <summary>
        ///      Gets a value indicating the open or closed status of the Bacode Device.
        ///  </summary>
        [CategoryAttribute("Settings")]
        [DescriptionAttribute(@"
                Gets a value indicating the open or closed status of the Bacode Device.
            ")]
        public bool isOpen {
            // Getter-only auto-property that this class never assigns, so it reads false.
            get;
        }
        
        /// <summary>
        /// The Settings category groups this with the other device options at design time.
        /// </summary>
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Gets or sets a the prefix.")]
        public string Prefix {
            set {
            }
        }
        
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Gets or sets a suffix.")]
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
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Gets or sets a SoundFilePath.")]
        public string SoundFilePath {
            set {
            }
        }
        
        [DescriptionAttribute("Gets or sets a SoundPlayUse.")]
        [CategoryAttribute("Settings")]
        public bool SoundPlayUse {
            set {
            }
        }
        
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Enable/Disable Scan. If scan is disable, then don`t come data of Barcode, if read the barcode.")]
        public bool ScanEnable {
            set {
            }
        }
        
        [DescriptionAttribute("Gets or sets a Decode Mode.")]
        [CategoryAttribute("Settings")]
        public eTriggerMode DecodeMode {
            set {
            }
        }
        
        [DescriptionAttribute("Gets or sets a interval time in Continous Mode.")]
        [CategoryAttribute("Settings")]
        public int TimeoutBetweenSymbol {
            set {
            }
        }
        
        [DescriptionAttribute("Gets or sets a Decoding continuous time.")]
        [CategoryAttribute("Settings")]
        public int DecodeOnTime {
            set {
            }
        }
        
        [DescriptionAttribute("Gets or sets a Decision the usage of side button.")]
        [CategoryAttribute("Settings")]
        public bool PushingTriggerMode {
            set {
            }
        }
        
        /// <summary>
        /// Trigger has no Category or Description attributes, unlike the settings above it.
        /// </summary>
        public bool Trigger {
            set {
            }
        }
        
        /// <summary>
        /// Version strings are getter-only and unassigned here, so each reads null.
        /// </summary>
        public string APIVersion {
            get;
        }
        
        public string DecoderVersion {
            get;
        }
        
        public string DriverVersion {
            get;
        }
        
        /// <summary>
        /// Handlers attach using the BacodeScan spelling exactly as declared;
        /// BacodeScanEventHandler fixes the handler signature.
        /// </summary>
        public event BacodeScanEventHandler BacodeScan;
        
        protected override void Dispose(bool disposing) {
        }
    }
}
