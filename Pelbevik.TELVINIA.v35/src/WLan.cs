/*
 * Wraps a native wireless library in a component: each property or method calls one native export
 * and turns its integer result or filled text buffer into a .NET value. The query getters and
 * connect calls swallow every exception and fall back to empty text, Off or an empty list, while
 * Open and Close let exceptions through. IPAddress, SubnetMask and Gateway share three buffers
 * that one native call fills together, and each first reads SSID so that an unassociated adapter
 * yields empty text. Scan results arrive as one delimited string, which GetAPList and GetAPListEx
 * split into records that the Connect overloads accept directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Pelbevik.TELVINIA.v35
{
    public class WLan : Component
    {        
        private IContainer components;

        /// <summary>
        /// Every import sets SetLastError, so a failing call leaves its Win32 error code for
        /// Marshal.GetLastWin32Error; the StringBuilder parameters are output buffers whose
        /// capacity is chosen here before the call.
        /// </summary>
        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern int BBWlanEnable();

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern int BBWlanDisable();

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern int BBGetWLanStatus();

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBGetFirstWirelessNetworkCard(StringBuilder szCardName);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBGetModemMACAddress(StringBuilder szMacAddress);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBGetSSID(StringBuilder szSSID);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBGetMACAddress(StringBuilder szMacAddress);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBGetIPAddress(StringBuilder szIPAddress, StringBuilder szSubnetMask, StringBuilder szGateway);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBGetAvailableNetworksList2(StringBuilder strAPInfo);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBConnect(string szSSID, string szAuth, string szEncrypt, string szKey);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBWepConnect(string szSSID, string szAuth, string szEncrypt, string szKeyIndex, string szKey);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBGetAvailableNetworksListEx2(StringBuilder strAPInfo);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBConnectEx(string szSSID, string szAuth, string szEncrypt, string szKeyIndex, string szKey, bool bHidden, string szSecurity);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBConnect8021x(string szSSID, string szAuth, string szEncrypt, string szKeyIndex, string szKey, bool bHidden, string szSecurity, string szUser, string szPass, bool bSavePW);

        [DllImport("BBWLanWM.dll", SetLastError = true)]
        static extern void BBDisconnect();        

        StringBuilder strIP = new StringBuilder(20);
        StringBuilder strSubnet = new StringBuilder(20);
        StringBuilder strGateway = new StringBuilder(20);

        public WLan()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registering with the container means that disposing the container also disposes this
        /// component.
        /// </summary>
        public WLan(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }


        public string CardName
        {
            get
            {
                try
                {
                    // The adapter name goes into a 256-character buffer. Empty text comes back if
                    // the native call throws, for example when the library cannot be loaded.
                    StringBuilder name = new StringBuilder(256);
                    BBGetFirstWirelessNetworkCard(name);

                    return name.ToString();
                }
                catch { return ""; }
            }
        }

        public string BSSID
        {
            get
            {
                try
                {
                    // This is filled by BBGetMACAddress, which is a different export from the one
                    // MAC reads.
                    StringBuilder mac = new StringBuilder(20);
                    BBGetMACAddress(mac);
                    return mac.ToString();
                }
                catch { return ""; }
            }
        }

        public string MAC
        {
            get
            {
                try
                {
                    StringBuilder mac = new StringBuilder(20);
                    BBGetModemMACAddress(mac);
                    return mac.ToString();
                }
                catch { return ""; }
            }
        }

        /// <summary>
        /// IPAddress, SubnetMask and Gateway treat empty text from this getter as not connected.
        /// </summary>
        public string SSID
        {
            get
            {
                try
                {
                    StringBuilder ssid = new StringBuilder(33);
                    BBGetSSID(ssid);
                    return ssid.ToString();
                }
                catch { return ""; }
            }
        }

        public string IPAddress
        {
            get
            {
                try
                {
                    // An empty SSID skips the address query and returns empty text. SubnetMask and
                    // Gateway apply the same check.
                    if (SSID == "")
                        return "";

                    BBGetIPAddress(strIP, strSubnet, strGateway);
                    return strIP.ToString();
                }
                catch
                {
                    return "";
                }
            }
        }

        public string SubnetMask
        {
            get
            {
                try
                {
                    if (SSID == "")
                        return "";

                    BBGetIPAddress(strIP, strSubnet, strGateway);
                    return strSubnet.ToString();
                }
                catch
                {
                    return "";
                }
            }
        }

        public string Gateway
        {
            get
            {
                try
                {
                    if (SSID == "")
                        return "";

                    BBGetIPAddress(strIP, strSubnet, strGateway);
                    return strGateway.ToString();
                }
                catch
                {
                    return "";
                }
            }
        }


        public enum Status
        {
            Off, On
        }

        public Status WLanStatus
        {
            get
            {
                try
                {
                    // Any nonzero native status maps to On. A throwing call reports Off, so Off
                    // does not tell a disabled radio apart from an unavailable library.
                    if (BBGetWLanStatus() == 0)
                        return Status.Off;
                    else
                        return Status.On;
                }
                catch { return Status.Off; }
            }
        }

        public bool Open()
        {
            // Nonzero from BBWlanEnable counts as success, which is the opposite of the camera
            // wrapper's convention. Unlike the getters, this method lets exceptions from the
            // native call reach the caller.
            if (BBWlanEnable() == 0)
                return false;
            else
                return true;
        }

        public bool Close()
        {
            // This applies the same nonzero-is-success rule as Open, here for BBWlanDisable.
            if (BBWlanDisable() == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// The scan text holds records separated by ';' and fields separated by '|', in the order
        /// SSID, MAC, RSSI, channel, auth and encryption. For
        /// A|m1|-50|6|OPEN|NONE;B|m2|x|11|WPA|TKIP; the last character is dropped and two records
        /// result. B keeps its default lRSSI because x fails int.Parse. Empty scan text makes
        /// Remove throw, and a record with fewer than six fields throws on indexing; the outer
        /// catch then returns whatever entries were already added.
        /// </summary>
        public List<APINFO> GetAPList()
        {
            List<APINFO> list = new List<APINFO>();

            try
            {
                list.Clear();

                StringBuilder strAPInfo = new StringBuilder(2048);
                BBGetAvailableNetworksList2(strAPInfo);
                // When the text ends with the ';' separator, dropping it keeps Split from
                // producing an empty final record. That record would throw on fields[1] and end
                // parsing.
                string retStr = strAPInfo.ToString().Remove(strAPInfo.ToString().Length - 1, 1);
                string[] APInfo = retStr.Split(';');
                foreach (string item in APInfo)
                {
                    string[] fields = item.Split('|');
                    APINFO AP = new APINFO();
                    AP.szSSID = fields[0];
                    AP.szMAC = fields[1];

                    // RSSI and channel each have their own try block. One unreadable number then
                    // leaves only that field at its default, and the record is still added.
                    try { AP.lRSSI = int.Parse(fields[2]); }
                    catch { }

                    try { AP.nChannel = uint.Parse(fields[3]); }
                    catch { }

                    AP.szAuth = fields[4];
                    AP.szEncrypt = fields[5];
                    list.Add(AP);
                }
            }
            catch { }

            return list;
        }

        /// <summary>
        /// SSID, auth and encryption come from a scan entry, so an item from GetAPList can be
        /// passed straight through with only the key added. No result is returned and exceptions
        /// are swallowed, so success has to be checked afterwards through SSID or IPAddress.
        /// </summary>
        public void Connect(APINFO ap, string strKey)
        {
            try
            {
                BBConnect(ap.szSSID, ap.szAuth, ap.szEncrypt, strKey);
            }
            catch { }
        }

        public void Connect(string strSSID, string strAuth, string strEncrypt, string strKey)
        {
            try
            {
                BBConnect(strSSID, strAuth, strEncrypt, strKey);
            }
            catch { }
        }

        /// <summary>
        /// This adds a key index to the parameters that the plain Connect uses; the index and key
        /// are passed on as strings, exactly as given.
        /// </summary>
        public void WepConnect(APINFO ap, string strKeyIndex, string strKey)
        {
            try
            {
                BBWepConnect(ap.szSSID, ap.szAuth, ap.szEncrypt, strKeyIndex, strKey);
            }
            catch { }
        }

        public void WepConnect(string strSSID, string strAuth, string strEncrypt, string strKeyIndex, string strKey)
        {
            try
            {
                BBWepConnect(strSSID, strAuth, strEncrypt, strKeyIndex, strKey);
            }
            catch { }
        }

        /// <summary>
        /// This parses the same format as GetAPList plus a seventh field for ad hoc mode: "0" gives
        /// false and any other text gives true. A record with only six fields throws when that
        /// field is read; the inner catch leaves bAdhoc at its default and the record is still
        /// added.
        /// </summary>
        public List<APINFOEX> GetAPListEx()
        {
            List<APINFOEX> list = new List<APINFOEX>();

            try
            {
                list.Clear();
                
                StringBuilder strAPInfo = new StringBuilder(2048);
                BBGetAvailableNetworksListEx2(strAPInfo);
                string retStr = strAPInfo.ToString().Remove(strAPInfo.ToString().Length - 1, 1);
                string[] APInfo = retStr.Split(';');
                foreach (string item in APInfo)
                {
                    string[] fields = item.Split('|');
                    APINFOEX AP = new APINFOEX();                    

                    AP.szSSID = fields[0];
                    AP.szMAC = fields[1];

                    try { AP.lRSSI = int.Parse(fields[2]); }
                    catch { }

                    try { AP.nChannel = uint.Parse(fields[3]); }
                    catch { }

                    AP.szAuth = fields[4];
                    AP.szEncrypt = fields[5];

                    try { AP.bAdhoc = !fields[6].Equals("0"); }
                    catch { }

                    list.Add(AP);
                }
            }
            catch { }

            return list;
        }

        /// <summary>
        /// BBConnectEx always receives empty security text from these two overloads. The 802.1x
        /// overloads are the ones that supply a security string.
        /// </summary>
        public void Connect(APINFO ap, string strKeyIndex, string strKey, bool isHidden)
        {
            try
            {
                BBConnectEx(ap.szSSID, ap.szAuth, ap.szEncrypt, strKeyIndex, strKey, isHidden, "");
            }
            catch { }
        }

        public void Connect(string strSSID, string strAuth, string strEncrypt, string strKeyIndex, string strKey, bool isHidden)
        {
            try
            {
                BBConnectEx(strSSID, strAuth, strEncrypt, strKeyIndex, strKey, isHidden,"");
            }
            catch { }
        }

        /// <summary>
        /// The user name, password and save flag are forwarded to BBConnect8021x together with the
        /// security string. Like the other Connect overloads, this one reports nothing back.
        /// </summary>
        public void Connect(APINFO ap, string strKeyIndex, string strKey, bool isHidden, string strSecurity, string strUser, string strPass, bool isSave)
        {
            try
            {
                BBConnect8021x(ap.szSSID, ap.szAuth, ap.szEncrypt, strKeyIndex, strKey, isHidden, strSecurity, strUser, strPass, isSave);
            }
            catch { }
        }

        public void Connect(string strSSID, string strAuth, string strEncrypt, string strKeyIndex, string strKey, bool isHidden, string strSecurity, string strUser, string strPass, bool isSave)
        {
            try
            {
                BBConnect8021x(strSSID, strAuth, strEncrypt, strKeyIndex, strKey, isHidden, strSecurity, strUser, strPass, isSave);
            }
            catch { }
        }

        public void Disconnect()
        {
            try
            {
                BBDisconnect();
            }
            catch { }
        }


        /// <summary>
        /// Only the component container is disposed. The adapter stays in whatever state Open,
        /// Close or Connect left it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
