/*
 * Declares a wireless LAN component for the forms designer whose members do no work. Every string
 * property returns null, WLanStatus always returns Off, and every Connect, WepConnect and
 * Disconnect overload returns without doing anything. Most overloads come in pairs: one takes an
 * APINFO, the other takes name, BSSID, SSID and MAC strings. Later Connect pairs add a DHCP flag,
 * then static addressing and WPA arguments.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    [Description("Represents controls in the wireless lan device."), Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.WLan"),
                           Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true)]
    public class WLan : System.ComponentModel.Component
    {
        /// <summary>
        /// Each of these string getters returns null, so callers must handle null.
        /// </summary>
        public String CardName { get { return null; } }
        public String BSSID { get { return null; } }
        public String MAC { get { return null; } }
        public String SSID { get { return null; } }
        public String IPAddress { get { return null; } }
        public String SubnetMask { get { return null; } }
        public String Gateway { get { return null; } }
        public WLanStatus WLanStatus { get { return WLanStatus.Off; } }

        public void Connect(APINFO AP, string Key)
        {
        }

        public void Connect(string name, string BSSID, string SSID, string MAC)
        {
        }

        public void WepConnect(APINFO AP, string Key, string Hexa)
        {

        }

        public void WepConnect(string name, string BSSID, string SSID, string MAC, string Hexa)
        {

        }

        public void Connect(APINFO AP, string Key, string SSID, bool DHCP)
        {

        }

        public void Connect(string name, string BSSID, string SSID, string MAC, string Key, bool DHCP)
        {
        }


        /// <summary>
        /// IP, SubnetMask and Gateway are accepted alongside DHCP and WPA, but this body reads none
        /// of them.
        /// </summary>
        public void Connect(APINFO AP, string Key, string SSID, bool DHCP, string IP, string SubnetMask, string Gateway, bool WPA)
        {
        }

        public void Connect(string name, string BSSID, string SSID, string MAC, string Key, bool DHCP, string IP, string SubnetMask, string Gateway, bool WPA)
        {
        }

        public void Disconnect()
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

    }
}
