/*
 * Declares a GPS component for the Compact Framework designer, with write-only settings for port,
 * baud rate, speed unit and UTC offset, plus a GPSReceived event and Close. Every setter and
 * method body is empty, so assigned values are discarded and nothing here raises the event.
 */
namespace Pelbevik.TELVINIA.v35 {
    using System.ComponentModel;
    using Microsoft.CompactFramework.Design;
    
    
    [DescriptionAttribute("Represents controls in the GPS device.")]
    [ToolboxBitmapAttribute("Pelbevik.TELVINIA.v35.GPS")]
    [DesktopCompatibleAttribute(true)]
    public class GPS : Component {
        public GPSPortName PortName {
            set {
            }
        }
        
        public int Baudrate {
            set {
            }
        }
        
        public GPSSpeedUnit SpeedUnit {
            set {
            }
        }
        
        public double UTCOffset {
            set {
            }
        }
        
        /// <summary>
        /// The body is empty and does not invoke GPSReceived, so subscribers get no calls through
        /// this method.
        /// </summary>
        [Description(@"
                Occurs after the GPS data is received.
            ")]
        protected virtual void OnGPSReceived(GPSEventArgs e) {
        }
        
        [Description(@"
                Occurs after the GPS data is received.
            ")]
        public event GPSEventHandler GPSReceived;
        
        public void Close() {
        }
        
        protected override void Dispose(bool disposing) {
        }
    }
}
