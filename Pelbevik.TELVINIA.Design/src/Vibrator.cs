/*
 * Declares a vibrator component whose VibrationType setter and Vibrate, Stop and Dispose methods
 * all have empty bodies. Because of this, Stop can be called without a prior Vibrate.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    [Description("Represents controls in the vibrator device."), Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.Vibrator"),
                    Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true)]
    public class Vibrator : System.ComponentModel.Component
    {
        /// <summary>
        /// This is the only member here that has Category and Description attributes, so it is
        /// listed under "Settings" in the designer.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the vibration type.")]
        public VibrationType VibrationType
        {
            set
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
        }

        public void Vibrate()
        {
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Duration overload; zero and negative values are not rejected and are simply ignored.
        /// </summary>
        public void Vibrate(int millisecond)
        {
        }

    }
}
