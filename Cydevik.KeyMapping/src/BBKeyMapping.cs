/*
 * Wraps the key-mapping functions exported by bbappapi.dll and supplies the constants passed to
 * them. BBKeyCode holds key codes and BBKeyType holds key types, both ushort like the wKey and
 * wType arguments of GetKeyData and SetKeyData. A BBKeyMapping instance loads bbappapi.dll when it
 * is constructed and frees it in its finalizer. The native key-map functions are static imports
 * that take no handle, so no per-instance state reaches them. SetKeyData also saves the map to XML
 * and signals a named event after each change; the other public methods pass straight through to
 * their native counterparts.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Cydevik.KeyMapping
{
    /// <summary>
    /// Values are ushort to match the wKey parameters. Digits occupy 0x30-0x39 and letters
    /// 0x41-0x5A, the same as the ASCII codes of '0'-'9' and 'A'-'Z', so VK_A + 2 equals VK_C
    /// (0x43).
    /// </summary>
    public class BBKeyCode
    {
        public const ushort VK_0 = 0x30;
        public const ushort VK_1 = 0x31;
        public const ushort VK_2 = 0x32;
        public const ushort VK_3 = 0x33;
        public const ushort VK_4 = 0x34;
        public const ushort VK_5 = 0x35;
        public const ushort VK_6 = 0x36;
        public const ushort VK_7 = 0x37;
        public const ushort VK_8 = 0x38;
        public const ushort VK_9 = 0x39;

        public const ushort VK_A = 0x41;
        public const ushort VK_B = 0x42;
        public const ushort VK_C = 0x43;
        public const ushort VK_D = 0x44;
        public const ushort VK_E = 0x45;
        public const ushort VK_F = 0x46;
        public const ushort VK_G = 0x47;
        public const ushort VK_H = 0x48;
        public const ushort VK_I = 0x49;
        public const ushort VK_J = 0x4A;
        public const ushort VK_K = 0x4B;
        public const ushort VK_L = 0x4C;
        public const ushort VK_M = 0x4D;
        public const ushort VK_N = 0x4E;
        public const ushort VK_O = 0x4F;
        public const ushort VK_P = 0x50;
        public const ushort VK_Q = 0x51;
        public const ushort VK_R = 0x52;
        public const ushort VK_S = 0x53;
        public const ushort VK_T = 0x54;
        public const ushort VK_U = 0x55;
        public const ushort VK_V = 0x56;
        public const ushort VK_W = 0x57;
        public const ushort VK_X = 0x58;
        public const ushort VK_Y = 0x59;
        public const ushort VK_Z = 0x5A;

        public const ushort VK_BACK = 0x08;
        public const ushort VK_TAB = 0x09;
        public const ushort VK_RETURN = 0x0D;
        public const ushort VK_ESCAPE = 0x1B;
        public const ushort VK_SPACE = 0x20;
        public const ushort VK_LEFT = 0x25;
        public const ushort VK_UP = 0x26;
        public const ushort VK_RIGHT = 0x27;
        public const ushort VK_DOWN = 0x28;
        public const ushort VK_HOME = 0x5B;
        public const ushort VK_SOFT1 = 0x70;
        public const ushort VK_SOFT2 = 0x71;
        public const ushort VK_TALK = 0x72;
        public const ushort VK_END = 0x73;
        public const ushort VK_VOLUEMUP = 0x75;
        public const ushort VK_VOLUEMDOWN = 0x76;
        public const ushort VK_STAR = 0x77;
        public const ushort VK_POUND = 0x78;
        public const ushort VK_KEYLOCK = 0x85;
        public const ushort VK_ACTION = 0x86;
        public const ushort VK_SYMBOL = 0x7A;

        public const ushort VK_APP1 = 0xc1;
        public const ushort VK_APP2 = 0xc2;
        public const ushort VK_APP3 = 0xc3;
        public const ushort VK_APP4 = 0xc4;
        public const ushort VK_APP5 = 0xc5;
        public const ushort VK_APP6 = 0xc6;

        public const ushort VK_CAPITAL = 0x14;
        public const ushort VK_SHIFT = 0x10;// SHIFT key

        #region Barcode key
        public const ushort VK_PLUS = 0xBB;
        public const ushort VK_COMMA = 0xBC;
        public const ushort VK_MINUS = 0xBD;
        public const ushort VK_PERIOD = 0xBE;

        public const ushort VK_VIBRATE = 0x3A;
        public const ushort VK_BACKLIGHT = 0x3B;
        public const ushort VK_BAR = 0x3C;
        public const ushort VK_BLUE = 0x3D;
        public const ushort VK_RECORD = 0x3E;
        public const ushort VK_TODAY = 0x3F;
        #endregion

        #region Custom
        /// <summary>
        /// Zero, a value that no other constant in this class uses.
        /// </summary>
        public const ushort VK_NONE = 0x00;
        #endregion
    }
    /// <summary>
    /// Key-type values of the same ushort width as the wType parameters. The numbering is not
    /// contiguous, because 7 follows 2, so these values must not be treated as a dense range.
    /// </summary>
    public class BBKeyType
    {
        public const ushort KEY_TYPE_NONE = 0;
        public const ushort KEY_TYPE_ONETIME = 1;
        public const ushort KEY_TYPE_REPEAT = 2;
        public const ushort KEY_TYPE_T_KEY_WITH_IM = 7;

    }

    /// <summary>
    /// Front end for the bbappapi.dll key map. Each method returns the native result unchanged,
    /// except GetKeyCount, which widens it, and SetKeyData, which combines two native results.
    /// </summary>
    public class BBKeyMapping
    {
        #region DLL libary loading
        /// <summary>
        /// loadlibrary
        /// </summary>
        /// <param name="dllName">path and filename of dll</param>
        /// <returns>module handle</returns>
        [DllImport("CoreDll.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary(String dllName);

        /// <summary>
        /// free library
        /// </summary>
        /// <param name="hModule">module handle</param>
        /// <returns></returns>
        [DllImport("CoreDll.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(IntPtr hModule);

        // DLL module handle
        private IntPtr m_ptrDllHandle = IntPtr.Zero;
        #endregion

        #region function definition BBAPPAPI.dll in C

        /// <summary>
        /// BBKeyMapping_Close function
        /// </summary>
        [DllImport("bbappapi.dll", EntryPoint = "BBKeyMapping_Close")]
        private static extern bool _BBKeyMapping_Close();

        /// <summary>
        /// BBKeyMapping_GetKeyCount function
        /// </summary>
        [DllImport("bbappapi.dll", EntryPoint = "BBKeyMapping_GetKeyCount")]
        private static extern UInt16 _BBKeyMapping_GetKeyCount();

        /// <summary>
        /// BBKeyMapping_GetKeyData function
        /// </summary>
        [DllImport("bbappapi.dll", EntryPoint = "BBKeyMapping_GetKeyData")]
        private static extern bool _BBKeyMapping_GetKeyData(int nIndex, ref UInt16 wKey, ref UInt16 wType, StringBuilder strName, UInt32 uBuffer_Length);

        /// <summary>
        /// BBKeyMapping_Init function
        /// </summary>
        [DllImport("bbappapi.dll", EntryPoint = "BBKeyMapping_Init")]
        private static extern bool _BBKeyMapping_Init();

        /// <summary>
        /// BBKeyMapping_SetKeyData function
        /// </summary>
        [DllImport("bbappapi.dll", EntryPoint = "BBKeyMapping_SetKeyData")]
        private static extern bool _BBKeyMapping_SetKeyData(int nIndex, UInt16 wKey, UInt16 wType);

        /// <summary>
        /// BBKeyMapping_SetDefaultKey function
        /// </summary>
        [DllImport("bbappapi.dll", EntryPoint = "BBKeyMapping_SetDefaultKey")]
        private static extern bool _BBKeyMapping_SetDefaultKey();

        /// <summary>
        /// Writes the current key map to the library's XML file. It is reached only through
        /// SetKeyData, after every change.
        /// </summary>
        [DllImport("bbappapi.dll", EntryPoint = "BBKeyMapping_XMLFileSave")]
        private static extern bool _BBKeyMapping_XMLFileSave();

        #region Event

        /// <summary>
        /// CreateEvent API
        /// </summary>
        /// <param name="lpEventAttributes"></param>
        /// <param name="bManualReset"></param>
        /// <param name="bInitialState"></param>
        /// <param name="lpName"></param>
        /// <returns></returns>
        [DllImport("coredll.dll", EntryPoint = "CreateEvent", SetLastError = true)]
        static extern System.IntPtr CreateEvent(System.IntPtr lpEventAttributes, bool bManualReset,
            bool bInitialState, string lpName);

        /// <summary>
        /// Windows CE event operation in which the second argument selects the action; SetKeyData
        /// passes SET to signal the event.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "EventModify", SetLastError = true)]
        public static extern bool EventModify(IntPtr hEvent, [In, MarshalAs(UnmanagedType.U4)] int dEvent);

        /// <summary>
        /// Releases this process's handle only; the named event object remains while any other
        /// handle to it is open.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hObject);

        #endregion

        /// <summary>
        /// Action code for EventModify that means set, the same action that SetEvent performs on
        /// Windows CE.
        /// </summary>
        private const int SET = 3;
        /// <summary>
        /// Name of the shared event. CreateEvent with a name opens the existing event of that name
        /// if there is one, so every process using this name reaches the same event object.
        /// </summary>
        private const string LOADKEYMAP_EVENT = "LOAD_KEY_MAP";

        #endregion

        #region Class Constructor
        /// <summary>
        /// Takes a reference on bbappapi.dll with LoadLibrary and keeps the module handle for the
        /// finalizer, so the module stays loaded at least as long as this object is alive.
        /// </summary>
        public BBKeyMapping()
        {
            m_ptrDllHandle = LoadLibrary("bbappapi.dll");
        }
        /// <summary>
        /// Runs on the finalizer thread when the object is collected and releases the reference
        /// taken in the constructor. There is no Dispose, so the time of release is not
        /// deterministic.
        /// </summary>
        ~BBKeyMapping()
        {
            FreeLibrary(m_ptrDllHandle);
        }
        #endregion


        /// <summary>
        /// Init, Close and SetDefaultKey return the native bool with no extra checks.
        /// </summary>
        public bool Init()
        {
            return _BBKeyMapping_Init();
        }

        public bool Close()
        {
            return _BBKeyMapping_Close();
        }

        /// <summary>
        /// The native count is a UInt16, so the result always lies in 0..65535.
        /// </summary>
        public int GetKeyCount()
        {
            return _BBKeyMapping_GetKeyCount();
        }

        /// <summary>
        /// strName is marshaled as a writable buffer sized by its Capacity and receives the key
        /// name. nBuffer_Length is passed as an unsigned value, so it should be non-negative and no
        /// larger than that capacity. wKey and wType are written back through ref.
        /// </summary>
        public bool GetKeyData(int nIndex, ref ushort wKey, ref ushort wType, StringBuilder strName, int nBuffer_Length)
        {
            return _BBKeyMapping_GetKeyData(nIndex, ref wKey, ref wType, strName, (uint)nBuffer_Length);
        }

        /// <summary>
        /// Applies one mapping, saves the whole map to XML, then signals LOAD_KEY_MAP so that code
        /// waiting on that event learns of the change after the save has returned. The return value
        /// covers only the set and save steps; the results of the event calls are not part of it.
        /// </summary>
        public bool SetKeyData(int nIndex, ushort wKey, ushort wType)
        {
            bool ret = _BBKeyMapping_SetKeyData(nIndex, wKey, wType);
            // &= evaluates its right side even when ret is already false, so the save runs even
            // after a failed set. For example, set false and save true gives ret false, with the
            // save still performed.
            ret &= _BBKeyMapping_XMLFileSave();

            // Signal the key map reload event
            IntPtr hEvent = CreateEvent(IntPtr.Zero, false, false, LOADKEYMAP_EVENT);
            // If no event of this name existed, CreateEvent made an auto-reset, non-signaled one.
            // Setting it releases one waiting thread; with no waiter, it stays signaled until a
            // thread waits on it.
            EventModify(hEvent, SET);
            // Closing right after signaling is enough, because a waiter holding its own handle
            // still sees the signal.
            CloseHandle(hEvent);

            return ret;
        }

        /// <summary>
        /// Unlike SetKeyData, this neither saves to XML nor signals LOAD_KEY_MAP.
        /// </summary>
        public bool SetDefaultKey()
        {
            return _BBKeyMapping_SetDefaultKey();
        }

    }

}
