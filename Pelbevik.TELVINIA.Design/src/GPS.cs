/*
 * Declares a GPS component and the delegate type for its GPSReceived event. The port, baud rate,
 * speed unit and UTC offset setters keep no state. OnGPSReceived has an empty body, so it does not
 * raise GPSReceived, and Close and Dispose do nothing either.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    /// <summary>
    /// Handlers get the sender and a GPSEventArgs; that class exposes only setters, so a handler
    /// cannot read any fix data from it.
    /// </summary>
    public delegate void GPSEventHandler(object sender, GPSEventArgs e);

    [Description("Represents controls in the GPS device."),Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true), 
                     Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.GPS")]
    public class GPS : System.ComponentModel.Component
    {
        public PortName PortName
        {
            set
            {

            }
        }

        /// <summary>
        /// An int with no range check; the setter ignores every value.
        /// </summary>
        public int Baudrate
        {
            set
            {
            }
        }
        public SpeedUnit SpeedUnit
        {
            set
            {
            }
        }

        /// <summary>
        /// A double, so it can hold fractional hour offsets, but the setter discards the value.
        /// </summary>
        public double UTCOffset
        {
            set
            {
            }
        }

        #region Events

        [Description("Occurs after the GPS data is received.\r\n\r\n")]
        public event GPSEventHandler GPSReceived;

        /// <summary>
        /// Overriding types may add behavior here, but this base body is empty and does not invoke
        /// GPSReceived.
        /// </summary>
        [Description("Occurs after the GPS data is received.\r\n\r\n")]
        protected virtual void OnGPSReceived(GPSEventArgs e)
        {
        }

        #endregion

        #region method
        public void Close()
        {
        }
        protected override void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
