/*
 * Scanner result codes as uint values numbered implicitly from zero. Each code's number is its
 * position in the list, which the trailing hex comments record.
 */
namespace Pelbevik.TELVINIA.v35 {
    /// <summary>
    /// Error codes
    /// </summary>
    public enum eErrorCode : uint {
        /// <summary>
        /// SC_SUCCESS must stay first so that success keeps the value 0 and every failure code
        /// stays nonzero.
        /// </summary>
        SC_SUCCESS,                 //0x00, Success
        SC_ERR_NORMAL,              //0x01 Error
        SC_ERR_SERIALPORT,          //0x02, 
        SC_ERR_POWERMODE,           //0x03
        SC_ERR_SCANENABLE,          //0x04
        SC_ERR_SCANDISABLE,         //0x05
        SC_ERR_STARTDECODE,         //0x06
        SC_ERR_STOPDECODE,          //0x07
        SC_ERR_PARAMREQUEST,        //0x08
        SC_ERR_PARAMSEND,           //0x09
        SC_ERR_PARAMDEFAULTS,       //0x0A
        SC_ERR_LED,                 //0x0B
        SC_ERR_BEEP,                //0x0C
        SC_ERR_SENDPACKET,          //0x0D
        SC_ERR_AIM,                 //0x0E
        SC_ERR_NOBUFFER,            //0x0F
        SC_ERR_SCANCLOSE,           //0x10
        SC_ERR_TOOBIGSIZE,          //0x11
        SC_ERR_NOPARAMVALUE,        //0x12
        /// <summary>
        /// The last code is 0x13 (19). A code added after it takes 0x14 and leaves every existing
        /// number unchanged.
        /// </summary>
        SC_ERR_NOHANDLEGRABBER      //0x13    // Could not get event handle.
    }
}
