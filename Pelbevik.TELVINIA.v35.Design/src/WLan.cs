using Microsoft.Win32;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.CompactFramework.Design;

namespace Pelbevik.TELVINIA.v35
{
    [ToolboxBitmap("Pelbevik.TELVINIA.v35.WLan")]
    [DesktopCompatible(true)]
    [Description("Represents controls in the wireless lan device.")]
    public class WLan : Component
    {

        /// <summary>
        ///      Gets Wlan Status info.
        ///  </summary>
        /// <remarks>
        ///  The value returns one of the following constants.
        ///  
        ///  WLAN_OFF = 0; 
        ///  WLAN_INITIALIZING = 1;
        ///  WLAN_CONNECTING = 2;
        ///  WLAN_CONNECTED = 3;
        ///  WLAN_SEARCHING = 4;
        ///  WLAN_DISCONNECTING = 5;
        ///  WLAN_RESET = 6;
        ///  WLAN_UNINITIALIZING = 7;
        ///  WLAN_ERROR = 8;
        /// </remarks>
        public WLanState WLanStatus
        {
            get;
        }

        /// <summary>
        ///      Gets the device name that is adapter card.
        ///  </summary>
        /// <remarks>
        ///   The value returns the Dvice Name that is adapter card.
        /// </remarks>
        public string CardName
        {
            get;
        }

        /// <summary>
        ///      Gets BSSID(AccessPoint MAC Address)
        ///  </summary>
        /// <remarks>
        ///   The value returns BSSID.
        /// </remarks>
        public string BSSID
        {
            get;
        }

        /// <summary>
        ///      Gets the Wi-Fi's MAC Address
        ///  </summary>
        /// <remarks>
        ///   The value returns MAC Address defineid In PCDA.
        /// </remarks>
        public string MAC
        {
            get;
        }
        /// <summary>
        ///      Gets SSID(ESSID)
        ///  </summary>
        /// <remarks>
        ///   The value returns SSID.
        /// </remarks>
        public string SSID
        {
            get;
        }

        /// <summary>
        ///      Gets IP address.
        ///  </summary>
        /// <remarks>
        ///   The value returns IP adress.
        /// </remarks>
        public string IPAddress
        {
            get;
        }

        /// <summary>
        ///      Gets Subnetmask .
        ///  </summary>
        /// <remarks>
        ///   The value returns SubnetMask.
        /// </remarks>
        public string SubnetMask
        {
            get;
        }

        /// <summary>
        ///      Gets Gateway.
        ///  </summary>
        /// <remarks>
        ///   The value returns a Gateway.
        /// </remarks>
        public string Gateway
        {
            get;
        }

        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="info">Connect info.</param>
        /// <param name="wipa">It is sets automatically assigned IP address.</param>
        /// <remarks>
        /// It's using connect with automatically assigned IP address, if you use static IP you must set isStatic as True.
        /// </remarks>
        public void Connect(APINFO info, string wipa)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="bssid">The BSSID.</param>
        /// <param name="ssid">The SSID.</param>
        /// <param name="secu">The aluthentication and encryption.</param>
        /// <param name="wipa">is sets automatically assigned IP address.</param>
        /// <remarks>
        /// It's using connect with automatically assigned IP address, if you use static IP you must set isStatic as True.
        /// </remarks>
        public void Connect(string bssid, string ssid, string secu, string wipa)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="info">Connect info.</param>
        /// <param name="wipa">It is sets automatically assigned IP address.</param>
        /// <remarks>
        /// It's using connect with automatically assigned IP address, if you use static IP you must set isStatic as True.
        /// </remarks>
        public void WepConnect(APINFO info, string wipa, string key)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="bssid">The BSSID.</param>
        /// <param name="ssid">The SSID.</param>
        /// <param name="secu">The aluthentication and encryption.</param>
        /// <param name="wipa">is sets automatically assigned IP address.</param>
        /// <remarks>
        /// It's using connect with automatically assigned IP address, if you use static IP you must set isStatic as True.
        /// </remarks>
        public void WepConnect(string bssid, string ssid, string secu, string wipa, string key)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="info">Connect info.</param>
        /// <param name="wipa">It is sets automatically assigned IP address.</param>
        /// <param name="statipinfo">It is sets static IP address.</param>
        public void Connect(APINFO info, string wipa, string statipinfo, bool statip)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="bssid">The BSSID.</param>
        /// <param name="ssid">The SSID.</param>
        /// <param name="secu">The aluthentication and encryption.</param>
        /// <param name="wipa">is sets automatically assigned IP address.</param>
        public void Connect(string bssid, string ssid, string secu, string wipa, string statipinfo, bool statip)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="info">Connect info.</param>
        /// <param name="wipa">It is sets automatically assigned IP address.</param>
        /// <param name="ipaddress">It is sets static IP address.</param>
        /// <param name="subnetmask">It is sets subnetmask.</param>
        /// <param name="gateway">It is sets gateway.</param>
        public void Connect(APINFO info, string wipa, string statipinfo, bool statip, string ipaddress, string subnetmask, string gateway, bool flag)
        {
        }

        /// <summary>
        ///      The Wi-Fi connect.
        ///  </summary>
        /// <param name="bssid">The BSSID.</param>
        /// <param name="ssid">The SSID.</param>
        /// <param name="secu">The aluthentication and encryption.</param>
        /// <param name="wipa">is sets automatically assigned IP address.</param>
        public void Connect(string bssid, string ssid, string secu, string wipa, string statipinfo, bool statip, string ipaddress, string subnetmask, string gateway, bool flag)
        {
        }

        /// <summary>
        ///      The Wi-Fi Disconnect.
        ///  </summary>
        /// <remarks>
        /// The device will be disconnected from an ap.
        /// </remarks>
        public void Disconnect()
        {
        }
    }

}
