namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using Microsoft.CompactFramework.Design;
    
    
    [DesktopCompatibleAttribute(true)]
    [DescriptionAttribute("Represents controls in the vibrator device.")]
    [ToolboxBitmapAttribute("Pelbevik.TELVINIA.v35.Vibrator")]
    public class Vibrator : Component {
        
        /// <summary>
        ///      Gets or sets the vibration type.
        ///  </summary>
        /// <remarks>
        ///  The property value contains one of the following constants.
        ///sets : default value is WIDER. 
        ///
        ///VALUES
        ///
        ///vtx1Narrow     :  Gets the narrow one of the available wavelength.
        ///vtx1Wider      :  Gets the wider one of the available wavelength.
        ///vtx2           :  Gets the 2X one of the available wavelength.
        /// </remarks>
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("Gets or sets the vibration type.")]
        public VibrationType VibrationType {
            set {
            }
        }
        
        /// <summary>
        ///     Vibrates the vibrator device.
        /// </summary>
        public void Vibrate() {
        }
        
        /// <summary>
        ///     Stop the vibration of the vibrator device.
        /// </summary>
        public void Stop() {
        }
        
        /// <summary>
        ///      Vibrates for a period of time.
        ///  </summary>
        /// <param name="delay">The amount of time in milliseconds.</param>
        public void Vibrate(int delay) {
        }
        
        protected override void Dispose(bool disposing) {
        }
    }
}
