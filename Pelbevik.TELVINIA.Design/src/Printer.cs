/*
 * Declares a printer component with write-only settings for density, line spacing, character set
 * and font type. Each setter discards its value, and the component has no print method.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    [Description("Represents controls in the printer device."), Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true),
                    Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.Printer")]
    public class Printer : System.ComponentModel.Component
    {
        public Density Density
        {
            set
            {

            }
        }
        /// <summary>
        /// Declared as a byte, so the compiler limits it to 0 through 255; the setter itself makes
        /// no further check.
        /// </summary>
        public byte LineSpacing
        {
            set { }
        }
        public CharacterSet CharacterSet
        {
            set { }
        }
        public FontType FontType
        {
            set { }
        }

        /// <summary>
        /// Empty override; it does not call base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

        }
    }
}
