/*
 * Declares a printer component for the designer with write-only density, line spacing, character
 * set and font type settings, and no print method; every setter is empty.
 */
namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using Microsoft.CompactFramework.Design;
    
    
    [ToolboxBitmapAttribute("Pelbevik.TELVINIA.v35.Printer")]
    [DesktopCompatibleAttribute(true)]
    [DescriptionAttribute("Represents controls in the printer device.")]
    public class Printer : Component {
        public PrintDensity Density {
            set {
            }
        }
        
        /// <summary>
        /// LineSpacing is a byte, so it accepts values from 0 to 255.
        /// </summary>
        public byte LineSpacing {
            set {
            }
        }
        
        public PrinterCharacterSet CharacterSet {
            set {
            }
        }
        
        public PrinterFontType FontType {
            set {
            }
        }
        
        protected override void Dispose(bool disposing) {
        }
    }
}
