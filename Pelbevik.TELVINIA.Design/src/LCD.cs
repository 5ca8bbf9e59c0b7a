/*
 * Declares an LCD component whose two brightness setters discard their values and whose PowerOff,
 * PowerOn and Dispose methods have empty bodies, so no order of calls matters.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    [Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.LCD"), Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true),
                        Description("Represents controls in the LCD.")]
    public class LCD : System.ComponentModel.Component
    {
        /// <summary>
        /// Both brightness properties take the same Brightness type; neither one stores it, and
        /// neither affects the other.
        /// </summary>
        public Brightness BattBrightness
        {
            set
            {
            }

        }

        public Brightness ACBrightness
        {
            set
            {
            }
        }

        protected override void Dispose(bool disposing)
        {

        }

        /// <summary>
        /// An empty body, so calling PowerOff and then PowerOn leaves nothing changed.
        /// </summary>
        public void PowerOff()
        {
        }

        public void PowerOn()
        {
        }
    }
}
