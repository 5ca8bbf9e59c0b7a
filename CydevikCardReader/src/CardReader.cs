/*
 * Drives a magnetic card reader through bbmsr.dll. It keeps the native handle, with zero meaning
 * closed, and the delegate registered for asynchronous reads. StartAsyncReadData and
 * StopAsyncReadData do nothing until Open succeeds. Close stops reading before it closes, and each
 * native call counts as successful only when it returns 0.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevik.CardReader
{
    // Called from the reader's own thread with the argument given to StartAsyncReadData and the
    // raw data of one swiped card.
    public delegate void CardReaderCallbackFunc(UInt32 arg, string data);

    public class CardReader
    {
        // <summary>
        // Magnetic card reader Dll Import
        // </summary>
        [DllImport("bbmsr.dll", EntryPoint = "BBMsrOpen")]
        private static extern UInt32 _BBMsrOpen(Int32 nPort);

        [DllImport("bbmsr.dll", EntryPoint = "BBMsrClose")]
        private static extern UInt32 _BBMsrClose(UInt32 /*MSR_HANDLE*/ readerHandle);

        [DllImport("bbmsr.dll", EntryPoint = "BBMsrStartAsyncRead")]
        private static extern UInt32 _BBMsrStartAsyncRead(UInt32 /*MSR_HANDLE*/ readerHandle, CardReaderCallbackFunc callback, UInt32 arg);

        [DllImport("bbmsr.dll", EntryPoint = "BBMsrStopAsyncRead")]
        private static extern UInt32 _BBMsrStopAsyncRead(UInt32 /*MSR_HANDLE*/ readerHandle);

        private UInt32 m_nReaderHandle;
        // The native reader keeps only a pointer to the callback, so the delegate is held here
        // while reading.
        private CardReaderCallbackFunc m_callback;

        /// <summary>
        /// While a handle is held, Open refuses and returns false instead of opening a second
        /// reader.
        /// </summary>
        public Boolean Open(Int32 nPort)
        {
            if (IsOpened())
            {
                return false;
            }

            m_nReaderHandle = CardReader._BBMsrOpen(nPort);
            return IsOpened();
        }

        public Boolean IsOpened()
        {
            return m_nReaderHandle != 0;
        }

        /// <summary>
        /// Already closed counts as success. If the native close fails, the handle is kept, so
        /// IsOpened stays true and Close can be called again.
        /// </summary>
        public Boolean Close()
        {
            if (!IsOpened())
            {
                return true;
            }

            // Its result is not checked; Close goes on to the native close either way, with the
            // callback already released.
            StopAsyncReadData();
            if (CardReader._BBMsrClose(m_nReaderHandle) != 0)
            {
                return false;
            }

            m_nReaderHandle = 0;
            return true;
        }

        public Boolean StartAsyncReadData(CardReaderCallbackFunc callback, UInt32 arg)
        {
            if (!IsOpened())
            {
                return false;
            }

            // The delegate is stored before the native call, so it is already held when the reader
            // takes its pointer; it is cleared again if the start fails.
            m_callback = callback;
            if (CardReader._BBMsrStartAsyncRead(m_nReaderHandle, m_callback, arg) != 0)
            {
                m_callback = null;
                return false;
            }

            return true;
        }

        public Boolean StopAsyncReadData()
        {
            if (!IsOpened())
            {
                return false;
            }

            UInt32 unResult = CardReader._BBMsrStopAsyncRead(m_nReaderHandle);
            // The delegate is released even when the native stop reports failure.
            m_callback = null;
            return unResult == 0;
        }
    };
}
