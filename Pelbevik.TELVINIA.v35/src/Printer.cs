/*
 * Wraps a thermal printer object as a designer component. Density, line spacing, character set and
 * font type are kept in fields so that Open can push them to the device after it connects. Text,
 * barcode and bitmap printing forward to the wrapped printer, and each barcode is followed by a
 * newline. An in-memory Bitmap is printed by converting it to a 1-bit-per-pixel BMP, writing that
 * to a fixed temp file, and passing the path to the same file-printing call that PrintBitmapFile
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cydevik.Printer;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;


namespace Pelbevik.TELVINIA.v35
{
    public class Printer : System.ComponentModel.Component
    {

        #region Enum Type

        /// <summary>
        /// SaveImageFile fills these fields and copies each one by hand to offsets 0, 2 and 10 of a
        /// 14-byte array, because sequential marshaling would pad bfSize to offset 4 and yield 16
        /// bytes.
        /// </summary>
        private struct BITMAPFILEHEADER        // 14bytes
        {
            public ushort bfType;
            public uint bfSize;

            public ushort bfReserved1;
            public ushort bfReserved2;
            public uint bfOffBits;
        }

        /// <summary>
        /// Marshals to 40 bytes with no padding, so the StructureToPtr output can be copied
        /// straight into the file after the 14-byte file header.
        /// </summary>
        private struct BITMAPINFOHEADER    //40 bytes
        {
            public uint biSize;
            public int biWidth;
            public int biHeight; // default : bottom-up. if biHight < 0 then top-down
            public ushort biPlanes; //always 1
            public ushort biBitCount;	//# of colors(1,4,16,256)
            public uint biCompression;  //0:uncompressed, 1:RLE8, 2:RLE4 compressed, 3:BITFIELD
            public uint biSizeImage;	//# bytes required to hold the bitmap		
            public int biXPelsPerMeter; // # pixels per meter for x
            public int biYPelsPerMeter; // # pixels per meter for y
            public uint biClrUsed; // # colors in the color table, default : 2^bpp
            public uint biClrImportant; // # important colors. generally ignored.
        }

        [FlagsAttribute]
        public enum BitmapSize : int
        {
            Normal = 0, //"Normal Size"
            Double_Height = 0x01, //Double Height"
            Double_Width = 0x02, //Double Width"
            /// <summary>
            /// Combines both flags: 0x02 | 0x01 = 3.
            /// </summary>
            Double = ((int)Double_Width | (int)Double_Height) // Double"
        }

        public enum Densities : int
        {
            /// <summary>
            /// Nine steps from 60% to 140% in 10% increments; Minimum, Default and Maximum are
            /// aliases for 0, 3 and 8.
            /// </summary>
            Percent60 = 0,
            Minimum = Percent60, //"Minimum"
            Percent70 = 1,
            Percent80 = 2,
            Percent90 = 3,
            Default = Percent90, //"Default"
            Percent100 = 4, //"100%"
            Percent110 = 5,
            Percent120 = 6,
            Percent130 = 7,
            Percent140 = 8,
            Maximum = Percent140 //"Maximum"
        }

        [FlagsAttribute]
        public enum Options : int
        {
            DEFAULT = 0x00000000, //"Default"
            EMPHASIZE = 0x00000001, //"Emphasize style."
            CENTERALIGN = 0x00000002, //"Center Align."
            RIGHTALIGN = 0x4, //"Right Align."
            DOUBLEWIDTH = 0x00000008, //"Double width style."
            DOUBLEHEIGHT = 0x00000010, //"Double height style"
            /// <summary>
            /// Equals DOUBLEWIDTH | DOUBLEHEIGHT, 0x08 | 0x10 = 0x18; the alignment bits 0x02 and
            /// 0x04 have the same values as BarcodeAlign Center and Right.
            /// </summary>
            DOUBLESIZE = 0x00000018, //"Double size style."
            UNDERLINE = 0x00000020 //"Underline style."
        }

        public enum FontTypes : int
        {
            FontType_42 = 0, //"Font_42 Font"
            FontType_40 = 1, //"Font_40 Font"
            FontType_32 = 2 //"Font_32 Font"
        }

        public enum CharSet : int
        {
            ASCII = 0,
            HANGUL = 1,
            SYMBOL = 2
        }

        public enum BarcodeAlign : int
        {
            Left = 0, //"Left alignment."
            Center = 2,	//"Center alignment."
            Right = 4	//"Right alignment."
        }

        public enum BarcodeWidth : int
        {
            Thin = 2, //"Thin Width"
            Normal = 3, //"Normal Width"
            Thick = 4, //"Thick Width"
            MoreThick = 5, //"More Thick Width"
            MostThick = 6 //"Most Thick Width"
        }

        public enum BarcodeType : int
        {
            UPCA = 65, //"UPCA"
            JAN13 = 67, //"JAN13"
            JAN8 = 68, //"JAN8"
            CODE39 = 69, //"CODE39"
            ITF = 70, //"ITF"
            CODABAR = 71, //"CODABAR"
            CODE93 = 72, //"CODE93"
            /// <summary>
            /// CODE128 and CODE128A share the value 73, so converting 73 back to the enum can
            /// produce either name.
            /// </summary>
            CODE128 = 73, //"CODE128"
            CODE128A = 73, //"CODE128A"
            CODE128B = 74, //"CODE128B"
            CODE128C = 75 //"CODE128C"
        }

        #endregion

        #region DLL Import

        /// <summary>
        /// GPTR asks LocalAlloc for fixed, zero-initialized memory; SRCCOPY makes BitBlt copy
        /// source pixels unchanged.
        /// </summary>
        const int GPTR = 64;
        const UInt32 SRCCOPY = 0xCC0020;
        const Int32 XPelsPerMeter = 3780; // 96 dpi
        const Int32 YPelsPerMeter = 3780;

        [DllImport("coredll.dll")]
        private static extern IntPtr GetFocus();
        [DllImport("coredll.dll")]
        private static extern IntPtr LocalAlloc(UInt32 flags, UInt32 cb);
        [DllImport("coredll.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);
        [DllImport("coredll.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, BITMAPINFOHEADER hdr, UInt32 colors, ref IntPtr pBits, IntPtr hFile, UInt32 offset);
        [DllImport("coredll.dll", EntryPoint = "CreateDIBSection")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, IntPtr hdr, UInt32 colors, ref IntPtr pBits, IntPtr hFile, UInt32 offset);
        [DllImport("coredll.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("coredll.dll")]
        private static extern void ReleaseDC(IntPtr hDC);
        [DllImport("coredll.dll")]
        private static extern void DeleteDC(IntPtr hDC);
        [DllImport("coredll.dll")]
        private static extern Int32 BitBlt(IntPtr hdcDest, Int32 nXDest, Int32 nYDest, Int32 nWidth, Int32 nHeight, IntPtr hdcSrc, Int32 nXSrc, Int32 nYSrc, UInt32 dwRop);
        [DllImport("coredll.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("coredll.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObj);
        [DllImport("coredll.dll")]
        private static extern void DeleteObject(IntPtr hObj);

        /// <summary>
        /// SUCCESS and ERROR_NONE share the value 0.
        /// </summary>
        public const UInt32 SUCCESS = 0;
        public const UInt32 ERROR_NONE = 0;
        public const UInt32 ERROR_NOPAPER = 1;
        public const UInt32 ERROR_NOBLACKMARK = 2;
        public const UInt32 ERROR_OVERHEAT = 3;
        public const UInt32 ERROR_UNKNOWN = 4;
        public const UInt32 ERROR_INVALID_PARAMETER = 87; //	ERROR_INVALID_PRAMETER 
        public const UInt32 ERROR_NOT_OPENED = 201; //Printer's Handle is not created 

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The wrapped device object is created along with the component, and every public
        /// operation forwards to it.
        /// </summary>
        private Cydevik.Printer.Printer printer = new Cydevik.Printer.Printer();
        /// <summary>
        /// The cached settings start at 90% density, line spacing 24, the HANGUL set and
        /// FontType_42, and Open replays them.
        /// </summary>
        private uint density = (uint)Printer.Densities.Default;
        private byte linespacing = 24;
        private uint charset = (uint)Printer.CharSet.HANGUL;
        private uint fonttype = (uint)Printer.FontTypes.FontType_42;
        /// <summary>
        /// Fixed path that each PrintBitmap call overwrites, since FileMode.Create truncates an
        /// existing file.
        /// </summary>
        private const string BitmapFile = @"\Temp\TempPrint.bmp";

        public Printer()
        {
            InitializeComponent();
        }

        public Printer(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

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
            components = new System.ComponentModel.Container();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always),
        System.ComponentModel.DefaultValue(Printer.Densities.Default)]
        public Printer.Densities Density
        {
            get { return (Printer.Densities)density; }
            set
            {
                // The device is updated before the field, so if SetDensity throws, the cached
                // value stays as it was; LineSpacing stores its field first instead.
                printer.SetDensity((uint)value);
                density = (uint)value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always),
        System.ComponentModel.DefaultValue(24)]
        public byte LineSpacing
        {
            get { return linespacing; }
            set
            {
                linespacing = value;
                printer.SetLineSpacing(value);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always),
        System.ComponentModel.DefaultValue(24)]
        public Printer.CharSet CharacterSet
        {
            get { return (Printer.CharSet)charset; }
            set
            {
                charset = (uint)value;
                // Registers the new set together with the current font type, so changing the set
                // keeps the chosen font.
                printer.RegisterFontFromSet((uint)value, fonttype);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always),
        System.ComponentModel.DefaultValue(24)]
        public Printer.FontTypes FontType
        {
            get { return (Printer.FontTypes)fonttype; }
            set
            {
                fonttype = (uint)value;
                // Registers only the font type; Open registers it again, paired with the character
                // set.
                printer.RegisterFontType((uint)value);
            }
        }

        public bool Close()
        {
            return printer.Close();
        }

        public bool IsOpened()
        {
            return printer.IsOpened();
        }

        public bool Open(int reserved)
        {
            bool result = printer.Open(reserved);
            if (result)
            {
                // Replays the cached settings after each successful open, so the device starts
                // with the values last assigned to the properties; a failed open skips this step.
                printer.SetDensity(this.density);
                printer.SetLineSpacing(this.linespacing);
                printer.RegisterFontFromSet(this.charset, this.fonttype);
            }
            return result;
        }

        public bool PrintBarcode(string barcode, uint height, Printer.BarcodeWidth width, Printer.BarcodeType system, Printer.BarcodeAlign align)
        {
            // The return value reflects only the barcode call; the result of the newline from
            // PrintNewLine is discarded.
            bool result = printer.PrintBarcode(barcode, height, (uint)width, (uint)system, (uint)align);
            PrintNewLine();
            return result;
        }

        public bool PrintBitmapFile(string fileName, Printer.Options option)
        {
            return printer.PrintBitmap(fileName, (uint)option);
        }

        public bool PrintBitmap(Bitmap bitmap, Printer.Options option)
        {
            // Converts the Bitmap to the temp BMP first; if that fails, nothing is printed and
            // false is returned.
            if (SaveImageFile(bitmap))
            {
                return printer.PrintBitmap(BitmapFile, (uint)option);
            }
            return false;
        }

        private bool SaveImageFile(Bitmap bitmap)
        {
            try
            {
                // The Graphics over the source bitmap supplies the HDC that BitBlt reads from; the
                // compatible memory DC will hold the 1-bit DIB.
                Graphics graphics = Graphics.FromImage(bitmap);
                IntPtr hdcScreen = graphics.GetHdc();
                IntPtr hDC = CreateCompatibleDC(hdcScreen);

                BITMAPINFOHEADER info = new BITMAPINFOHEADER();
                info.biSize = (uint)Marshal.SizeOf(info);
                // One bit per pixel, uncompressed; biHeight is positive, so the DIB rows are
                // stored bottom-up.
                info.biBitCount = 1;
                info.biClrUsed = 0;
                info.biClrImportant = 0;
                info.biCompression = 0;
                info.biHeight = bitmap.Height;
                info.biWidth = bitmap.Width;
                info.biPlanes = 1;

                // Each row is padded to a multiple of 32 bits. For width 100: (100 + 31) & ~31 =
                // 128 bits, and >> 3 gives 16 bytes, so 50 rows need 800 bytes in nHeightBits.
                Int32 nLineWidthBytes = (((info.biWidth * info.biBitCount) + 31) & ~31) >> 3;
                Int32 nHeightBits = nLineWidthBytes * info.biHeight;
                info.biSizeImage = (uint)(nHeightBits);
                info.biXPelsPerMeter = XPelsPerMeter;
                info.biYPelsPerMeter = YPelsPerMeter;

                IntPtr pvBits = IntPtr.Zero;
                // The header is marshaled into native memory for the IntPtr overload of
                // CreateDIBSection; pvBits receives the address of the pixel storage that GDI
                // allocates for the section.
                IntPtr InfoAsIntPtr = LocalAlloc(GPTR, info.biSize + info.biSizeImage);
                Marshal.StructureToPtr(info, InfoAsIntPtr, false);
                IntPtr hbmList = CreateDIBSection(hdcScreen, InfoAsIntPtr, 1, ref pvBits, IntPtr.Zero, 0);

                // The header is read back from the native buffer before the buffer is freed, and
                // this copy, not the original info, is what goes into the file.
                BITMAPINFOHEADER info2 = (BITMAPINFOHEADER)Marshal.PtrToStructure(InfoAsIntPtr, typeof(BITMAPINFOHEADER));
                LocalFree(InfoAsIntPtr);

                // Selecting the DIB into the memory DC makes it the BitBlt destination; hOld keeps
                // the previous bitmap so it can be restored later.
                IntPtr hOld = SelectObject(hDC, hbmList);

                // Copies the source bitmap into the 1-bit DIB, and GDI reduces its colors to the
                // two-entry table.
                BitBlt(hDC, 0, 0, info.biWidth, info.biHeight, hdcScreen, 0, 0, SRCCOPY);

                Byte[] data = new Byte[nHeightBits];
                // Copies the row-padded pixel bytes out of the DIB before the section is deleted.
                Marshal.Copy(pvBits, data, 0, nHeightBits);

                BITMAPFILEHEADER fileheader = new BITMAPFILEHEADER();
                // The pixel offset is 62: a 14-byte file header, a 40-byte info header and two
                // 4-byte color entries. The 100x50 example gives bfSize 800 + 62 = 862.
                fileheader.bfSize = (uint)(nHeightBits + 54 + 8);
                // 0x4D42 written little-endian puts the bytes 'B' and 'M' at the start of the
                // file.
                fileheader.bfType = 0x4D42;
                fileheader.bfOffBits = 54 + 8;

                Int32 HSIZE = 14;
                Byte[] header = new Byte[HSIZE];
                System.BitConverter.GetBytes(fileheader.bfType).CopyTo(header, 0);
                System.BitConverter.GetBytes(fileheader.bfSize).CopyTo(header, 2);
                // Reserved bytes 6 to 9 stay zero from the new array.
                System.BitConverter.GetBytes(fileheader.bfOffBits).CopyTo(header, 10);

                // Sized as offset plus pixel data, so the array length equals bfSize.
                Byte[] bitmapfile = new Byte[nHeightBits + fileheader.bfOffBits];
                header.CopyTo(bitmapfile, 0);

                // The info header passes through native memory so its marshaled 40-byte form can
                // be copied into a byte array.
                header = new Byte[Marshal.SizeOf(info)];
                IntPtr hdr = LocalAlloc(GPTR, (uint)Marshal.SizeOf(info));
                Marshal.StructureToPtr(info2, hdr, false);
                Marshal.Copy(hdr, header, 0, Marshal.SizeOf(info));
                LocalFree(hdr);

                // Color entry 0, at offsets 54 to 57, stays all zero (black); the three bytes
                // copied to offsets 58 to 60 make entry 1 white, and byte 61 stays zero.
                Byte[] palette = new byte[3] { 0xff, 0xff, 0xff };

                header.CopyTo(bitmapfile, HSIZE);
                data.CopyTo(bitmapfile, (int)fileheader.bfOffBits);
                Buffer.BlockCopy(palette, 0, bitmapfile, 58, 3);

                // The whole file is written in one call, and the stream is closed before the
                // printer reads the path.
                FileStream file = new FileStream(BitmapFile, FileMode.Create);
                file.Write(bitmapfile, 0, bitmapfile.Length);
                file.Flush();
                file.Close();
                // Blocks the calling thread for half a second, so every PrintBitmap call takes at
                // least that long.
                Thread.Sleep(500);
                bitmapfile = null;

                // Restores the old bitmap and deletes the DIB that SelectObject returns, then
                // frees the memory DC and hands the HDC back to Graphics.
                DeleteObject(SelectObject(hDC, hOld));
                DeleteDC(hDC);
                ReleaseDC(hdcScreen);
                graphics.ReleaseHdc(hdcScreen);
                graphics.Dispose();

                return true;
            }
            catch
            {
                // Any exception during the conversion, including file I/O, results in false.
                return false;
            }
        }

        public bool PrintText(string text, Printer.Options option)
        {
            return printer.PrintText(text, (uint)option);
        }

        public bool PrintTextLine(string Text, Printer.Options option)
        {
            // Appends a line feed so the text ends its line; the options apply to the whole
            // string.
            return printer.PrintText(Text + "\n", (uint)option);
        }

        public bool PrintNewLine()
        {
            // Option 0 is Options.DEFAULT.
            return printer.PrintText("\n", 0);
        }

        /// <summary>
        /// Waiting to complete printing if printing data exists on printer buffer<br/>
        /// After calling this function, blocking thread until finish printing data
        /// </summary>
        public uint WaitUntilPrintEnd()
        {
            return printer.WaitUntilPrintEnd();
        }

        /// <summary>
        /// if print end when call this function, printer will feed until black mark detected.
        /// </summary>
        public uint FeedUntilMark()
        {
            return printer.FeedUntilMark();
        }
    } //Printer
} //namespace
