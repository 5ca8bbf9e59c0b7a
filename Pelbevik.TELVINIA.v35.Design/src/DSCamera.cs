namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using System.Resources;
    using System.Windows.Forms;
    using Microsoft.CompactFramework.Design;
    
    
    [ToolboxBitmap("Pelbevik.TELVINIA.v35.DSCamera")]
    [DescriptionAttribute("Represents controls in Direct Show camera.")]
    [DesktopCompatibleAttribute(true)]
    public class DSCamera : UserControl {
        [Category("Settings")]
        [Description(@"Turn on or off the flash light.")]
        public bool Flash {
            set {
            }
        }
        
        [Description("Gets or sets a value of Resolution.")]
        [CategoryAttribute("Settings")]
        public int Resolution {
            set {
            }
        }

        /// <summary>
        ///      Get or Sets MediaSubType
        ///  </summary>
        /// <remarks>
        ///  default value is MEDIASUBTYPE_RGB8.
        ///  The property value contains one of the following constants.
        ///VALUES
        ///MEDIASUBTYPE_RGB8     :    RGB8
        ///MEDIASUBTYPE_RGB565   :    RGB565
        ///MEDIASUBTYPE_RGB555   :    RGB555
        ///MEDIASUBTYPE_RGB341   :    YUY2
        /// </remarks>
        public MediaSubTypes MediaSubType {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the WhiteBalance the value.
        ///  </summary>
        /// <remarks>
        ///  default value is pcdaWB_AUTO.
        /// </remarks>
        public DSWhiteBalance WhiteBalance {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the Brightness the value.
        ///  </summary>
        public DSBrightness Brightness {
            set {
            }
        }
        
        protected override void Dispose(bool disposing) {
        }
    }
}
