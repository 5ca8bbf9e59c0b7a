/*
 * Access point records that WLan.GetAPList and GetAPListEx parse from the scan text and that the
 * Connect overloads take back. The designer part (010) compiles this file in as well.
 */
namespace Pelbevik.TELVINIA.v35
{
    public struct APINFO
    {
        public string szSSID;
        public string szMAC;
        public int lRSSI;
        public uint nChannel;
        public string szAuth;
        public string szEncrypt;
    }

    public struct APINFOEX
    {
        public string szSSID;
        public string szMAC;
        public int lRSSI;
        public uint nChannel;
        public string szAuth;
        public string szEncrypt;
        public bool bAdhoc;
    }
}
