/*
 * Wraps the native bbappapi.dll reader functions for one IC card slot and four SAM slots behind a
 * single instance that must be opened before use. Open sets the shared isOpened flag only when the
 * native open returns 1, and each device operation checks that flag first. While the port is
 * closed they return null, false, an empty string or an empty response instead of calling native
 * code. Commands go out through SendCommand, which packs an APDU_SEND into a length-prefixed byte
 * frame, and replies come back through ReceiveResponse, which unpacks a frame into an APDU_RESP,
 * so a send is expected to be followed by a receive. Exceptions raised inside the methods' try
 * blocks are caught and turned into the same failure values.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Pelbevik.Device {
    /// <summary>
    /// 판매원단말기 App API 래퍼 클래스 
    /// Native :
    ///             bbappapi.dll
    /// </summary>
    public class ICReader {
        // constance for logical numbers
        private const UInt32 TRUE = 1;
        /// <summary>
        /// Native functions report success as 1 and failure as 0, and results are compared against
        /// these values rather than treated as bool.
        /// </summary>
        private const UInt32 FALSE = 0;
        public const Int32 MINIMUM_ATR_LEN = 4;
        /// <summary>
        /// Size of the result buffers handed to most native calls; ICVersion also decodes within a
        /// buffer of this size.
        /// </summary>
        public const Int32 BUFFER_SIZE = 256;
        public const Int32 MAX_VERSION_LEN = 256;
        /// <summary>
        /// 522 is the largest outgoing frame APDUToRaw builds: 2 length bytes + 4 command bytes + 2
        /// Lc bytes + 512 data bytes + 2 Le bytes. Input arrays longer than this are cut to this
        /// length before any native call.
        /// </summary>
        public const Int32 MAX_BUFFER_LENGTH = 522;
        /// <summary>
        /// Header byte count copied from APDU_SEND.Command into every frame.
        /// </summary>
        public const Int32 COMMAND_LEN = 4;
        /// <summary>
        /// Matches the 512-byte DataIn and DataOut arrays and the size RawToAPDU allocates for
        /// DataOut.
        /// </summary>
        public const Int32 APDU_DATA_LEN = 512;
        // SendAPDU/GetSAMData Timeout
        public const UInt32 INFINITY = 4294967295;

        // enum variables
        // baud rate
        public enum BAUD_RATE : UInt32 {
            /// <summary>
            /// ChangeBaudRate passes the enum value itself to the native call, so each member's
            /// number is the literal bits per second.
            /// </summary>
            BAUD_9600 = 9600,  // 0x2580
            BAUD_19200 = 19200, // 0x4B00
            BAUD_38400 = 38400 // 0x9600
        }

        // slot selecting variables
        public enum ICSAM_SLOT : byte {
            /// <summary>
            /// The byte value is passed as the slot number to most native calls; only SetDefType
            /// subtracts one for SAM slots.
            /// </summary>
            IC_CARD = 0,
            SAM1 = 1,
            SAM2 = 2,
            SAM3 = 3,
            SAM4 = 4
        }

        // card types
        public enum CARD_TYPE : byte {
            /// <summary>
            /// The byte is passed unchanged to the native type-definition call. Some names share a
            /// value (GPM416 and GPM896 are both 4, GFM2K and GFM4K both 6), so the native side
            /// receives the same byte for either name.
            /// </summary>
            OTHERS = 1,
            STANDARD = 2,
            GPM256 = 3,
            GPM416 = 4,
            GPM896 = 4,
            GFM2K = 6,
            GFM4K = 6,
            GPM103 = 7,
            GPM8K = 8,
            GPM2K = 9,
            GPM275 = 10,
            GPM276 = 10,
            GPM271 = 11,
            GMP273 = 11,
            GAM226 = 12,
            MICROPROC = 13
        }

        // to save the status of being opened or not.
        private bool isOpened;

        // pinvoke function ready...
        // Open IC communication port.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_OpenICComm();
        // Close IC communication port.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_CloseICComm();


        // Control IC power Low. IC Reader power will be Low.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_ICPowerDown(byte bySlot, byte[] arrResultBuf);

        // Control IC power High. IC Reader power will be High and ATR response return.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_ICPowerOn(byte bySlot,
                                                        byte[] arrInputBuf,
                                                        byte[] arrResultBuf);

        // Change PPS
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_ICChangePPS(byte bySlot,
                                                        byte[] arrInputBuf,
                                                        byte[] arrResultBuf);

        // Change baudrate
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_ICChangebaudrate(UInt32 nBaudRate,
                                                        byte[] arrResultBuf);

        // Set SAM Slot mode
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_SAMSlotIOMode(bool isSam, byte byMode, byte[] arrResultBuf);


        // Set SAM Card Definition.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_SAMDefType(byte bySAMSelectType, byte bySlot, byte[] arrResultBuf);

        // Set IC Card Definition.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_ICDefType(byte bySAMSelectType, byte[] arrResultBuf);

        // Send Data to IC Card or SAM Card.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_SendSAMCommand(byte bySlot, byte[] arrSendBuf);

        // Get Data from IC Card or SAM Card.
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_GetSAMData(byte[] arrReceiveBuf);

        /// <summary>
        /// Timed variant of GetSAMData; ReceiveRawResponse uses it for every timeout other than
        /// INFINITY.
        /// </summary>
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_GetSAMDataTimeout(byte[] arrReceiveBuf, UInt32 nTimeout);

        // Get IC Card or SAM Card Status
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_GetICStatus(byte bySlot, byte[] arrResultBuf);

        // Get IC Card Library version
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_GetICVersion(byte[] arrVersionInfoBuf,
                                                        ref byte byVerSize);
        // Get EMV version
        [DllImport("bbappapi.dll")]
        static extern void BBRFReader_GetEMVVersion(byte[] arrVersionInfoBuf);

        // Select IC Slot Mode
        [DllImport("bbappapi.dll")]
        static extern uint BBRFReader_SelectICSlotMode(byte bySlot,
                                                        byte[] arrInputBuf,
                                                        byte[] arrResultBuf);


        // struct definitions for sending and receiving APDUs
        public struct APDU_RESP {
            /// <summary>
            /// Count of valid bytes in DataOut, taken as the frame length minus the two status
            /// bytes. RawToAPDU sets it to -1 when no response was read.
            /// </summary>
            public int LenOut;

            /// <summary>
            /// A fixed 512-byte array keeps the struct's marshalled layout fixed; RawToAPDU always
            /// allocates it at that size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public byte[] DataOut;
            /// <summary>
            /// SWA and SWB hold the last two bytes of the response frame, which follow the data.
            /// </summary>
            public byte SWA;
            public byte SWB;
        }

        public struct APDU_SEND {
            /// <summary>
            /// Number of DataIn bytes APDUToRaw copies. It must not exceed DataIn's length, and at
            /// 512 the frame fills the 522-byte buffer exactly.
            /// </summary>
            public int Lc;

            /// <summary>
            /// Must hold at least COMMAND_LEN bytes; APDUToRaw copies exactly four.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] Command;
            /// <summary>
            /// Only the low 16 bits are written to the frame, low byte first.
            /// </summary>
            public Int32 Le;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public byte[] DataIn;
        }


        // constructor
        // To initialize class
        public ICReader() {
            // The port starts closed, and only Open and Close change this flag.
            this.isOpened = false;
        }
        // destructor
        ~ICReader() {
            // Closes the native port at finalization when the owner never called Close.
            if(this.IsOpened == true) {
                this.Close();
            }
        }

        /// <summary>
        /// 디바이스가 오픈되었으면 true, 그렇지 않으면 false를 리턴
        /// </summary>
        /// <returns></returns>
        public bool IsOpened {
            get {
                return this.isOpened;
            }
        }

        /// <summary>
        /// IC communication port를 오픈한다
        /// </summary>
        /// <returns></returns>
        public bool Open() {
            bool result = false;
            // A second Open while already open returns false without touching the native port, so
            // false here does not always mean the port is closed.
            if(this.IsOpened == true) {
                return false;
            }
            try {
                // The flag changes only on a return of exactly 1; any other native value leaves
                // the object closed.
                if(BBRFReader_OpenICComm() == TRUE) {
                    this.isOpened = true;
                    result = true;
                }
                else {
                    result = false;
                }
            }
            catch {
                // A missing library or entry point surfaces as an exception and is reported as
                // false instead of being thrown.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// IC communication port를 클로즈한다.
        /// </summary>
        public bool Close() {
            bool result = false;
            // Closing an instance that is not open returns false without a native call.
            if(this.IsOpened == false) {
                return false;
            }

            try {
                // If the native close does not return 1, isOpened stays true and later calls still
                // go to the device.
                if(BBRFReader_CloseICComm() == TRUE) {
                    this.isOpened = false;
                    result = true;
                }
                else {
                    result = false;
                }
            }
            catch {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// IC카드에 Power를 올린다.
        /// 이 함수가 정상적으로 실행된 후에IC카드 데이타 통신을 할 수 있다.
        /// </summary>
        public byte[] PowerOn(ICSAM_SLOT slot, byte[] arrParam) {
            if(this.IsOpened == false) {
                return null;
            }

            // The native side receives a fixed 522-byte input buffer, and unused tail bytes stay
            // zero.
            byte[] buff = new byte[MAX_BUFFER_LENGTH];
            byte[] arrResult = new byte[BUFFER_SIZE];

            try {
                int copyLength = 0;
                byte byTranslatedSlot = 0;

                // Inputs longer than 522 bytes are truncated. A null arrParam throws here, and the
                // catch returns null.
                copyLength = (arrParam.Length < MAX_BUFFER_LENGTH) ? arrParam.Length : MAX_BUFFER_LENGTH;
                for(int i = 0; i < copyLength; i++) {
                    buff[i] = arrParam[i];
                }

                switch(slot) {
                    case ICSAM_SLOT.IC_CARD:

                        // The native status is not acted on. A non-null result shows only that the
                        // call ran and the slot was known, not that power-on succeeded, so the
                        // caller must inspect the returned bytes.
                        if(BBRFReader_ICPowerOn((byte)slot, buff, arrResult) == FALSE) {

                        }
                        break;
                    case ICSAM_SLOT.SAM1:
                    case ICSAM_SLOT.SAM2:
                    case ICSAM_SLOT.SAM3:
                    case ICSAM_SLOT.SAM4:
                        // SAM slots pass their enum value unchanged, 1 through 4.
                        byTranslatedSlot = (byte)slot;

                        if(BBRFReader_ICPowerOn(byTranslatedSlot, buff, arrResult) == FALSE){ 

                        }  
                        break;
                    default:
                        // Reached for a byte cast to ICSAM_SLOT outside 0–4; no native call is
                        // made.
                        arrResult= null;
                        break;
                }
            }
            catch {
                arrResult = null;
            }

            return arrResult;
        }


        /// <summary>
        /// IC카드의 Power를 내린다.
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        public byte[] PowerDown(ICSAM_SLOT slot) {
            if(this.IsOpened == false) {
                return null;
            }
            // The 256-byte buffer is filled by the native call and returned as is, whatever status
            // the call reports.
            byte[] arrResult = new byte[BUFFER_SIZE];

            try {
                byte byTranslatedSlot = 0;

                // Uses the same slot dispatch as PowerOn but sends no input parameters.
                switch(slot) {
                    case ICSAM_SLOT.IC_CARD:
                        byTranslatedSlot = (byte)slot;

                        if(BBRFReader_ICPowerDown(byTranslatedSlot, arrResult) == FALSE) {

                        }
                        break;
                    case ICSAM_SLOT.SAM1:
                    case ICSAM_SLOT.SAM2:
                    case ICSAM_SLOT.SAM3:
                    case ICSAM_SLOT.SAM4:
                        byTranslatedSlot = (byte)slot;

                        if(BBRFReader_ICPowerDown(byTranslatedSlot, arrResult) == FALSE) {

                        }
                        break;
                    default:
                        arrResult= null;
                        break;
                }
            }
            catch {
                arrResult = null;
            }
            return arrResult;
        }

        /// <summary>       
        /// 지정된 카드와 단말기 간 PPS 를 지원한다. 
        /// PPS는 Protocol parameter selection의 약자로, 
        /// PPS 바이트의 파라미터로 PROTECT, SPEED 및 옵션 바이트(OPTION) 를 설정하고 응답은 에코(echo)문자를 수신한다. 
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="arrParam"></param>
        /// <returns></returns>
        public byte[] ChangePPS(ICSAM_SLOT slot, byte[] arrParam) {
            if(this.IsOpened == false) {
                return null;
            }
            byte[] buff = new byte[MAX_BUFFER_LENGTH];
            byte[] arrResult = new byte[BUFFER_SIZE];
            try {
                int copyLength = 0;
                byte byTranslatedSlot = 0;

                // Same truncation and padding rule as PowerOn: at most 522 bytes reach the native
                // call.
                copyLength = (arrParam.Length < MAX_BUFFER_LENGTH) ? arrParam.Length : MAX_BUFFER_LENGTH;
                for(int i = 0; i < copyLength; i++) {
                    buff[i] = arrParam[i];
                }

                // Both branches make the same native call with the slot's own byte value.
                switch(slot) {
                    case ICSAM_SLOT.IC_CARD:
                        if(BBRFReader_ICChangePPS((byte)slot, buff, arrResult) == FALSE) {

                        }
                        break;
                    case ICSAM_SLOT.SAM1:
                    case ICSAM_SLOT.SAM2:
                    case ICSAM_SLOT.SAM3:
                    case ICSAM_SLOT.SAM4:
                        byTranslatedSlot = (byte)slot;
                        if(BBRFReader_ICChangePPS(byTranslatedSlot, buff, arrResult) == FALSE) {

                        }
                        break;
                    default:
                        arrResult = null;
                        break;
                }
            }
            catch {
                arrResult = null;
            }
            return arrResult;
        }

        /// <summary>
        /// Change baud-rate
        /// </summary>
        /// <param name="baudrate"></param>
        /// <returns></returns>
        public byte[] ChangeBaudRate(BAUD_RATE baudrate) {
            if(this.IsOpened == false) {
                return null;
            }
            byte[] arrResult = new byte[BUFFER_SIZE];
            try {
                // The 9600 start value is overwritten in every case that reaches native code.
                UInt32 translatedBaudRate = 9600;
                switch(baudrate) {
                    case BAUD_RATE.BAUD_9600:
                    case BAUD_RATE.BAUD_19200:
                    case BAUD_RATE.BAUD_38400:

                        translatedBaudRate = (UInt32)baudrate;

                        if(BBRFReader_ICChangebaudrate(translatedBaudRate, arrResult) == FALSE) {

                        }


                        break;
                    // Any value cast into BAUD_RATE other than the three members returns null
                    // before calling native code.
                    default:
                        arrResult = null;
                        break;
                }
            }
            catch {
                arrResult = null;
            }
            return arrResult;
        }

        /// <summary>
        /// SAM 카드일 경우 SAM Slot 모드를 설정하다
        /// </summary>
        /// <param name="isSam"></param>
        /// <param name="byMode"></param>
        /// <returns></returns>
        public byte[] SetSlotIOMode(bool isSam, byte byMode) {
            if(this.IsOpened == false) {
                return null;
            }
            // Unlike the slot methods, this buffer is 522 bytes, and it is returned whatever the
            // native call reports.
            byte[] arrResult = new byte[MAX_BUFFER_LENGTH];
            try {
                BBRFReader_SAMSlotIOMode(isSam, byMode, arrResult);
            }
            catch {
                arrResult = null;
            }

            return arrResult;
        }

        /// <summary>
        /// 카드 타입을 결정하다.
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public byte[] SetDefType(ICSAM_SLOT slot, CARD_TYPE type) {
            if(this.IsOpened == false) {
                return null;
            }
            byte[] arrResult = new byte[MAX_BUFFER_LENGTH];
            try {
                byte byTranslatedSlot = 0;
                byte nType = 0;

                nType = (byte)type;
                switch(slot) {
                    // The IC card uses its own native call, which takes no slot number.
                    case ICSAM_SLOT.IC_CARD:
                        if(BBRFReader_ICDefType(nType, arrResult) == FALSE) {

                        }
                        break;
                    case ICSAM_SLOT.SAM1:
                    case ICSAM_SLOT.SAM2:
                    case ICSAM_SLOT.SAM3:
                    case ICSAM_SLOT.SAM4:
                        byTranslatedSlot = (byte)slot;
                        // SAM slots are renumbered from zero for SAMDefType: SAM1 becomes 0 and
                        // SAM4 becomes 3.
                        byTranslatedSlot = (byte)(byTranslatedSlot-1);

                        if(BBRFReader_SAMDefType(nType, byTranslatedSlot, arrResult) == FALSE) {


                        }
                        break;
                    default:
                        arrResult = null;
                        break;
                }
            }
            catch {
                arrResult = null;
            }
            return arrResult;
        }

        /// <summary>
        /// 카드단말기 또는 IC리더기로 명령을 보낸다.
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="send"></param>
        /// <returns></returns>
        public bool SendCommand(ICSAM_SLOT slot, APDU_SEND send) {
            // APDUToRaw runs outside any try block. A null Command, or a DataIn shorter than Lc,
            // throws to the caller instead of returning false.
            return SendRawCommand(slot, APDUToRaw(send));
        }

        /// <summary>
        /// 카드단말기 또는 IC리더기로 명령을 보낸다.
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="arrSend"></param>
        /// <returns></returns>
        public bool SendRawCommand(ICSAM_SLOT slot, byte[] arrSend) {
            if(this.IsOpened == false) {
                return false;
            }
            // The frame is copied into a zeroed 522-byte buffer, and longer input is truncated.
            byte[] arrSendBuff = new byte[MAX_BUFFER_LENGTH];
            bool bRetVal = false;
            try {
                int copyLength = 0;
                byte byTranslatedSlot = 0;
                copyLength = (arrSend.Length < MAX_BUFFER_LENGTH) ? arrSend.Length : MAX_BUFFER_LENGTH;
                for(int i = 0; i < copyLength; i++) {
                    arrSendBuff[i] = arrSend[i];
                }


                switch(slot) {
                    case ICSAM_SLOT.IC_CARD:
                        // Unlike the power and status methods, the result here follows the native
                        // status: true only on a return of 1.
                        if(BBRFReader_SendSAMCommand((byte)slot, arrSendBuff) == TRUE) {
                            bRetVal = true;
                        }
                        break;
                    case ICSAM_SLOT.SAM1:
                    case ICSAM_SLOT.SAM2:
                    case ICSAM_SLOT.SAM3:
                    case ICSAM_SLOT.SAM4:

                        byTranslatedSlot = (byte)slot;

                        if(BBRFReader_SendSAMCommand(byTranslatedSlot, arrSendBuff) == TRUE) {
                            bRetVal = true;
                        }
                        break;
                    default:
                        bRetVal = false;
                        break;
                }
            }
            catch {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// 카드단말기 또는 IC리더기로부터 응답을 얻을 때까지 무한히 기다린다.
        /// </summary>
        /// <returns></returns>
        public byte[] ReceiveRawResponse() {
            // INFINITY is UInt32.MaxValue, which selects the untimed native read.
            return ReceiveRawResponse(INFINITY);
        }

        /// <summary>
        /// 카드단말기 또는 IC리더기로부터 응답을 얻을 때까지의 시간(Timeout)을 지정한다.
        /// </summary>
        /// <param name="nTimeout"></param>
        /// <returns></returns>
        public byte[] ReceiveRawResponse(UInt32 nTimeout) {
            if(this.IsOpened == false) {
                return null;
            }

            byte[] arrResult = new byte[MAX_BUFFER_LENGTH];
            try {
                // INFINITY selects the blocking read; every other value, including 0, goes to the
                // timed read.
                if(nTimeout == INFINITY) {
                    // Here a native return of 0 does produce null, which RawToAPDU turns into a
                    // LenOut of -1.
                    if(BBRFReader_GetSAMData(arrResult) == FALSE) {
                        arrResult = null;
                    }
                }
                else {
                    if(BBRFReader_GetSAMDataTimeout(arrResult, nTimeout) == FALSE) {
                        arrResult = null;
                    }
                }
            }
            catch {
                arrResult = null;
            }
            return arrResult;
        }

        /// <summary>
        /// Blocks until a frame arrives and unpacks it; call it after a successful SendCommand. A
        /// failed or closed read yields LenOut -1 rather than an exception.
        /// </summary>
        public APDU_RESP ReceiveResponse() {
            byte[] raw = ReceiveRawResponse(INFINITY);

            return RawToAPDU(raw);
        }
        /// <summary>
        /// Same as the parameterless overload, but the read is bounded by nTimeout through the
        /// timed native call.
        /// </summary>
        public APDU_RESP ReceiveResponse(UInt32 nTimeout) {
            byte[] raw = ReceiveRawResponse(nTimeout);

            return RawToAPDU(raw);
        }

        /// <summary>
        /// Queries one slot's status into a 256-byte buffer. As with PowerOn, the native return
        /// code does not change what is returned.
        /// </summary>
        public byte[] GetStatus(ICSAM_SLOT slot) {
            if(this.IsOpened == false) {
                return null;
            }

            byte[] arrResult = new byte[BUFFER_SIZE];
            try {
                byte byTranslatedSlot = 0;
                switch(slot) {
                    case ICSAM_SLOT.IC_CARD:
                        if(BBRFReader_GetICStatus((byte)slot, arrResult) == FALSE) {
                        }
                        break;
                    case ICSAM_SLOT.SAM1:
                    case ICSAM_SLOT.SAM2:
                    case ICSAM_SLOT.SAM3:
                    case ICSAM_SLOT.SAM4:

                        byTranslatedSlot = (byte)slot;
                        if(BBRFReader_GetICStatus(byTranslatedSlot, arrResult) == FALSE) {

                        }
                        break;
                    default:
                        arrResult = null;
                        break;
                }
            }
            catch {
                arrResult = null;
            }
            return arrResult;
        }

        /// <summary>
        /// IC 카드 라이브러리 버전 문자열(string type) 반환(byte[] type)
        /// </summary>
        public string ICVersion {
            get {

                if(this.IsOpened == false) {
                    return string.Empty;
                }
                byte[] arrResult = new byte[BUFFER_SIZE];
                byte byResultLen = 0;
                string strRetVal = string.Empty;
                try {
                    // The native call writes the version length into byResultLen, and only that
                    // many bytes are decoded. A byte length of at most 255 always fits the
                    // 256-byte buffer.
                    if(BBRFReader_GetICVersion(arrResult, ref byResultLen) == TRUE) {
                        strRetVal = System.Text.Encoding.ASCII.GetString(arrResult, 0, byResultLen);
                    }
                    else {
                        strRetVal = string.Empty;
                    }
                }
                catch {
                    strRetVal = string.Empty;
                }
                return strRetVal;
            }

        }

        /// <summary>
        /// EMV 버전 문자열(string type) 반환(byte[] type)
        /// </summary>
        public string EMVVersion {
            get {

                if(this.IsOpened == false) {
                    return string.Empty;
                }
                byte[] arrResult = new byte[BUFFER_SIZE];
                string strRetVal = string.Empty;
                try {
                    // This native call reports no status or length, so the whole 256-byte buffer
                    // is decoded and trailing NUL characters are trimmed to recover the text.
                    BBRFReader_GetEMVVersion(arrResult);
                    if(arrResult != null && arrResult.Length > 0) {
                        strRetVal = System.Text.Encoding.ASCII.GetString(arrResult, 0, arrResult.Length).TrimEnd('\0');
                    }
                    else {
                        strRetVal = string.Empty;
                    }
                }
                catch {
                    strRetVal = string.Empty;
                }
                return strRetVal;
            }
        }

        /// <summary>
        /// Select IC Slot Mode
        /// </summary>
        public byte[] SelectSlotMode(ICSAM_SLOT slot, byte[] arrParam) {
            if(this.IsOpened == false) {
                return null;
            }
            byte[] buff = new byte[MAX_BUFFER_LENGTH];
            byte[] arrResult = new byte[BUFFER_SIZE];
            try {
                int copyLength = 0;
                byte byTranslatedSlot = 0;
                // Input handling matches PowerOn: the input is copied into a zero-padded 522-byte
                // buffer and truncated beyond that.
                copyLength = (arrParam.Length < MAX_BUFFER_LENGTH) ? arrParam.Length : MAX_BUFFER_LENGTH;
                for(int i = 0; i < copyLength; i++) {
                    buff[i] = arrParam[i] ;
                }

                switch(slot) {
                    case ICSAM_SLOT.IC_CARD:
                        if(BBRFReader_SelectICSlotMode((byte)slot, buff, arrResult) == FALSE) {

                        }
                        break;
                    case ICSAM_SLOT.SAM1:
                    case ICSAM_SLOT.SAM2:
                    case ICSAM_SLOT.SAM3:
                    case ICSAM_SLOT.SAM4:
                        byTranslatedSlot = (byte)slot;

                        if(BBRFReader_SelectICSlotMode(byTranslatedSlot, buff, arrResult) == FALSE) {

                        }
                        break;
                    default:
                        arrResult = null;
                        break;
                }
            }
            catch {
                arrResult = null;
            }
            return arrResult;
        }

        /// <summary>
        /// Builds the little-endian frame SendRawCommand expects: total length, 4 command bytes,
        /// Lc, data, then Le. For Lc = 5 the length field is 5 + 4 + 2 + 2 = 13, the count of bytes
        /// after the 2-byte prefix, and 15 bytes are written. The rest of the 522-byte array stays
        /// zero.
        /// </summary>
        private byte[] APDUToRaw(APDU_SEND send) {
            byte[] arrRetVal = new byte[MAX_BUFFER_LENGTH];
            int iterator = 0;
            int dataLen = 0;
            {
                dataLen = send.Lc + COMMAND_LEN + 2 + 2;

                // Each 16-bit field is written low byte first, so 13 becomes 0x0D, 0x00.
                arrRetVal[iterator++] = (byte)(dataLen & 0xff);
                arrRetVal[iterator++] = (byte)((dataLen & 0xff00) >> 8);
            }
            {
                for(int i = 0; i < COMMAND_LEN; i++) {
                    arrRetVal[iterator++] = send.Command[i];
                }
            }
            dataLen = send.Lc;
            {
                arrRetVal[iterator++] = (byte)(dataLen & 0xff);
                arrRetVal[iterator++] = (byte)((dataLen & 0xff00) >> 8);
            }
            // Copies Lc bytes from DataIn, so DataIn must hold at least Lc bytes.
            for(int i = 0; i < dataLen; i++) {
                arrRetVal[iterator++] = send.DataIn[i];
            }
            arrRetVal[iterator++] = (byte)(send.Le & 0xff);
            arrRetVal[iterator++] = (byte)((send.Le & 0xff00) >> 8);
            return arrRetVal;
        }

        /// <summary>
        /// Reverses the response framing: a 2-byte little-endian length, then length − 2 data
        /// bytes, then the two status bytes. For raw bytes 04 00 AA BB 90 00, the length is 4,
        /// LenOut is 2, DataOut holds AA BB, SWA is 0x90 and SWB is 0x00.
        /// </summary>
        private APDU_RESP RawToAPDU(byte[] raw) {
            APDU_RESP retVal = new APDU_RESP();
            int dataLen = 0;
            int iterator = 0;
            retVal.DataOut = new byte[APDU_DATA_LEN];
            // A null frame means the read failed or the port was closed. LenOut -1 marks this
            // case, while DataOut is still allocated.
            if(raw == null) {
                retVal.LenOut = -1;
                return retVal;
            }
            retVal.LenOut = 0;
            // C# evaluates operands left to right, so the first byte read is the low byte and the
            // second is the high byte.
            dataLen = raw[iterator++] | (raw[iterator++] << 8);
            retVal.LenOut = dataLen - 2;
            for(int i = 0; i < retVal.LenOut; i++) {
                retVal.DataOut[i] = raw[iterator++];
            }
            retVal.SWA = raw[iterator++];
            retVal.SWB = raw[iterator++];
            return retVal;
        }
    }
}
