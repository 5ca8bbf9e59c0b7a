/*
 * Declares an LED component whose color and type setters keep no state and whose on and off
 * methods return at once. Since nothing is stored, TurnOn does not depend on a color having been
 * set first.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    [Description("Represents controls in the LED."), Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.LED"),
                        Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true)]
    public class LED : System.ComponentModel.Component
    {
        public LedColor Led
        {
            set
            {
            }
        }

        public LedType LedType
        {
            set
            {
            }
        }

        protected override void Dispose(bool disposing)
        {

        }
        public void TurnOn()
        {

        }
        public void TurnOff()
        {

        }
        /// <summary>
        /// An overload that takes a time; it is not checked, so zero or a negative value is
        /// accepted and ignored.
        /// </summary>
        public void TurnOn(int time)
        {

        }
    }
}
