/*
 * Names for wireless LAN settings, kept as lowercase string values in three groups: authentication
 * modes, encryption ciphers and security protocols. Each class has an empty constructor and no
 * instance state, so the values are read through the class itself.
 */
namespace Pelbevik.TELVINIA.v35
{
    public class WLan_Auth
    {
        public WLan_Auth()
        {
        }

        /// <summary>
        /// These are plain strings, so nothing here stops an unmatched auth and encryption pair.
        /// </summary>
        public static string OPEN = "open";
        public static string SHARED = "shared";
        public static string WPA_PSK = "wpa-psk";
        public static string WPA = "wpa";
        public static string WPA2_PSK = "wpa2-psk";
        public static string WPA2 = "wpa2";
    }

    public class WLan_Encrypt
    {
        public WLan_Encrypt()
        {
        }

        public static string DISABLED = "disabled";
        public static string WEP = "wep";
        public static string TKIP = "tkip";
        public static string AES = "aes";
    }

    public class WLan_Security
    {
        public WLan_Security()
        {
        }

        public static string NONE = "none";
        public static string TLS = "tls";
        public static string PEAP = "peap";
    }
}
