namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using Microsoft.CompactFramework.Design;
    
    
    [ToolboxBitmapAttribute("Pelbevik.TELVINIA.v35.LCD")]
    [DescriptionAttribute("Represents controls in the LCD.")]
    [DesktopCompatibleAttribute(true)]
    public class LCD : Component {
        /// <summary>
        ///      Gets or sets the brightness level of the LCD during battery powered state.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is pcda_BRIGHTNESS_NORMAL. 
        ///
        ///VALUES
        ///
        ///pcda_BRIGHTNESS_MINUS2    :   Minimum Brightness
        ///pcda_BRIGHTNESS_MINUS1    :   Brightness -1
        ///pcda_BRIGHTNESS_NORMAL    :   Normal Brightness(Default)
        ///pcda_BRIGHTNESS_PLUS1     :   Brightness+1
        ///pcda_BRIGHTNESS_PLUS2     :   Brightness plus
        /// </remarks>
        public LcdBrightness BattBrightness {
            set {
            }
        }
        
        /// <summary>
        ///      Gets or sets the brightness level of the LCD during AC Adaptor powered state.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///  default value is pcda_BRIGHTNESS_NORMAL. 
        ///
        ///VALUES
        ///
        ///pcda_BRIGHTNESS_MINUS2    :   Minimum Brightness
        ///pcda_BRIGHTNESS_MINUS1    :   Brightness -1
        ///pcda_BRIGHTNESS_NORMAL    :   Normal Brightness(Default)
        ///pcda_BRIGHTNESS_PLUS1     :   Brightness+1
        ///pcda_BRIGHTNESS_PLUS2     :   Brightness plus
        /// </remarks>
        public LcdBrightness ACBrightness {
            set {
            }
        }
        
        public void PowerOff() {
        }
        
        
        public void PowerOn() {
        }
        
        
        protected override void Dispose(bool disposing) {
        }
    }
}
