/*
 * Wraps the printer exposed by bbprinter.dll. Open and Close keep the managed flag m_bOpened in
 * step with the native state and refuse redundant calls. The setting, font, wait and feed methods
 * return the native code unchanged and do not consult m_bOpened. The print methods reduce the code
 * to true only for BB_PRINTER_CODE_SUCCESS. m_bOpened belongs to one instance, so a second Printer
 * object does not see that another instance opened the printer.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevik.Printer
{
    // The printer's native library keeps one printer: every call before BBPrinterOpen, or after
    // BBPrinterClose, returns ERROR_NOT_OPENED (201). The other codes are those of
    // Pelbevik.TELVINIA.v35.Printer (0 success, 1 no paper, 2 no black mark, 3 overheat ...).
    public class Printer
    {
        /// <summary>
        /// The only code treated as success. The print methods compare against it, and Open and
        /// Close use it to decide whether to update m_bOpened.
        /// </summary>
        public const UInt32 BB_PRINTER_CODE_SUCCESS = 0;

        // <summary>
        // Printer Dll Import
        // </summary>
        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterOpen")]
        private static extern UInt32 _BBPrinterOpen(UInt32 dwReserved);

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterClose")]
        private static extern UInt32 _BBPrinterClose();

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterSetDensity")]
        private static extern UInt32 _BBPrinterSetDensity(UInt32 nDensity);

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterSetLineSpacing")]
        private static extern UInt32 _BBPrinterSetLineSpacing(Byte nSpacing);

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterRegisterFontFromSet")]
        private static extern UInt32 _BBPrinterRegisterFontFromSet(UInt32 nCharSet, UInt32 nFontType);

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterRegisterFontType")]
        private static extern UInt32 _BBPrinterRegisterFontType(UInt32 nFontType);

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterPrint")]
        private static extern UInt32 _BBPrinterPrint(string szText, UInt32 nOptions);

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterPrintBarcode")]
        private static extern UInt32 _BBPrinterPrintBarcode(string szData,
                                                             UInt32 nHeight,      // Barcode height
                                                             UInt32 nWidth,       // Bar width
                                                             UInt32 nType,        // Barcode system
                                                             UInt32 nAlign);      // Alignment

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterPrintBitmap")]
        private static extern UInt32 _BBPrinterPrintBitmap(string szFileName, UInt32 nOptions);

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterWaitUntilPrintEnd")]
        private static extern UInt32 _BBPrinterWaitUntilPrintEnd();

        [DllImport("bbprinter.dll", EntryPoint = "BBPrinterFeedUntilMark")]
        private static extern UInt32 _BBPrinterFeedUntilMark();

        /// <summary>
        /// False by default. It is set only by a successful Open and cleared only by a successful
        /// Close.
        /// </summary>
        private Boolean m_bOpened;

        /// <summary>
        /// Returns false without calling the native open when this instance is already open.
        /// reserved is cast to UInt32, so -1 arrives as 0xFFFFFFFF.
        /// </summary>
        public Boolean Open(Int32 reserved)
        {
            if (IsOpened())
            {
                return false;
            }

            m_bOpened = Printer._BBPrinterOpen((UInt32)reserved) == BB_PRINTER_CODE_SUCCESS;
            return m_bOpened;
        }

        public Boolean IsOpened()
        {
            return m_bOpened;
        }

        /// <summary>
        /// Already closed counts as success. A failed native close leaves m_bOpened true, so Close
        /// can be retried.
        /// </summary>
        public Boolean Close()
        {
            if (!IsOpened())
            {
                return true;
            }

            if (Printer._BBPrinterClose() != BB_PRINTER_CODE_SUCCESS)
            {
                return false;
            }

            m_bOpened = false;
            return true;
        }

        /// <summary>
        /// Returns the raw native code rather than a bool, so callers can tell one failure from
        /// another. No range check is made here.
        /// </summary>
        public UInt32 SetDensity(UInt32 nDensity)
        {
            return Printer._BBPrinterSetDensity(nDensity);
        }

        public UInt32 SetLineSpacing(Byte nSpacing)
        {
            return Printer._BBPrinterSetLineSpacing(nSpacing);
        }

        public UInt32 RegisterFontFromSet(UInt32 nCharSet, UInt32 nFontType)
        {
            return Printer._BBPrinterRegisterFontFromSet(nCharSet, nFontType);
        }

        public UInt32 RegisterFontType(UInt32 nFontType)
        {
            return Printer._BBPrinterRegisterFontType(nFontType);
        }

        /// <summary>
        /// Any nonzero code, including the not-opened code, becomes false, so the specific cause
        /// does not reach the caller.
        /// </summary>
        public Boolean PrintText(string szText, UInt32 nOptions)
        {
            return Printer._BBPrinterPrint(szText, nOptions) == BB_PRINTER_CODE_SUCCESS;
        }

        /// <summary>
        /// nHeight, nWidth, nType and nAlign go to the native call unchanged, and the result is
        /// reduced to a bool as in PrintText.
        /// </summary>
        public Boolean PrintBarcode(string szData, UInt32 nHeight, UInt32 nWidth, UInt32 nType, UInt32 nAlign)
        {
            return Printer._BBPrinterPrintBarcode(szData, nHeight, nWidth, nType, nAlign) == BB_PRINTER_CODE_SUCCESS;
        }

        public Boolean PrintBitmap(string szFileName, UInt32 nOptions)
        {
            return Printer._BBPrinterPrintBitmap(szFileName, nOptions) == BB_PRINTER_CODE_SUCCESS;
        }

        /// <summary>
        /// WaitUntilPrintEnd and FeedUntilMark pass the native code through unchanged.
        /// </summary>
        public UInt32 WaitUntilPrintEnd()
        {
            return Printer._BBPrinterWaitUntilPrintEnd();
        }

        public UInt32 FeedUntilMark()
        {
            return Printer._BBPrinterFeedUntilMark();
        }
    };
}
