/*
 * Checks the printer class against the stub, which appends one line per print job to the paper
 * file and keeps settings in printer.state; Paper splits that file into lines so each test can
 * index the jobs in order. The last test compiles and runs a separate program with the Mono tools
 * to check printing after a garbage collection outside the test host.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Pelbevik.TELVINIA.v35;
using Xunit;

namespace SdkTests
{
    public class PrinterTests
    {
        public PrinterTests() { Device.Reset(); }

        string[] Paper() { return Device.Get("paper").TrimEnd('\n').Split('\n'); }

        [Fact]
        public void PrintsTextBarcodesAndBitmapsWithTheSettings()
        {
            Printer printer = new Printer();
            // Set before Open and logged as density=6 on every job.
            printer.Density = Printer.Densities.Percent120;
            Assert.True(printer.Open(0));
            try
            {
                Assert.True(printer.IsOpened());
                Assert.True(printer.PrintTextLine("TOTAL 12.50", Printer.Options.EMPHASIZE));
                Assert.True(printer.PrintBarcode("4006381333931", 50, Printer.BarcodeWidth.Normal,
                                                 Printer.BarcodeType.JAN13, Printer.BarcodeAlign.Center));
                Assert.Equal(0u, printer.WaitUntilPrintEnd());
                // The names become numbers in the log: EMPHASIZE as 1, Normal width as 3, JAN13 as
                // 67 and Center as 2; the third line is an empty text line with default options.
                Assert.Equal(new[] {
                    "TEXT density=6 spacing=24 charset=1 font=0 options=1 \"TOTAL 12.50\\n\"",
                    "BARCODE density=6 data=4006381333931 height=50 width=3 type=67 align=2",
                    "TEXT density=6 spacing=24 charset=1 font=0 options=0 \"\\n\"" }, Paper());

                printer.LineSpacing = 30;
                printer.CharacterSet = Printer.CharSet.ASCII;
                printer.FontType = Printer.FontTypes.FontType_32;
                // Settings made while the printer is open reach printer.state at once.
                Assert.Equal("30", Device.Value("printer.state", "line_spacing"));
                Assert.Equal("0", Device.Value("printer.state", "charset"));
                Assert.Equal("2", Device.Value("printer.state", "font"));
                Assert.True(printer.PrintText("x", Printer.Options.CENTERALIGN | Printer.Options.UNDERLINE));
                // Options combine as flags: CENTERALIGN | UNDERLINE is logged as 34.
                Assert.EndsWith("options=34 \"x\"", Paper()[3]);

                // PrintBitmap writes its image to \Temp\TempPrint.bmp, so the folder must exist
                // first.
                Directory.CreateDirectory(@"\Temp");
                Assert.True(printer.PrintBitmap(new Bitmap(64, 32), Printer.Options.DEFAULT));
                Assert.Equal(@"BITMAP density=6 file=\Temp\TempPrint.bmp width=64 height=32 bpp=1 options=0", Paper()[4]);
                Assert.True(printer.PrintBitmapFile(@"\Temp\TempPrint.bmp", Printer.Options.RIGHTALIGN));
                Assert.EndsWith("options=4", Paper()[5]);
                Assert.Equal(0u, printer.FeedUntilMark());
                Assert.Equal("FEED to black mark", Paper()[6]);
            }
            finally
            {
                Assert.True(printer.Close());
            }
        }

        [Fact]
        public void ErrorCodesAndTheBitmapFileHeader()
        {
            Printer printer = new Printer();
            Assert.False(printer.PrintText("x", Printer.Options.DEFAULT));
            Assert.Equal(Printer.ERROR_NOT_OPENED, printer.WaitUntilPrintEnd());
            Assert.True(printer.Open(0));
            try
            {
                Assert.False(printer.PrintBitmapFile(Path.Combine(Device.Dir, "missing.bmp"), Printer.Options.DEFAULT));
                // The presence of paper_out, even empty, makes both calls return ERROR_NOPAPER.
                Device.Put("paper_out", "");
                Assert.Equal(Printer.ERROR_NOPAPER, printer.WaitUntilPrintEnd());
                Assert.Equal(Printer.ERROR_NOPAPER, printer.FeedUntilMark());

                Directory.CreateDirectory(@"\Temp");
                Assert.True(printer.PrintBitmap(new Bitmap(64, 32), Printer.Options.DEFAULT));
                byte[] bmp = File.ReadAllBytes(@"\Temp\TempPrint.bmp");
                // A 1 bpp row of 64 pixels takes 8 bytes, times 32 rows, after a 62-byte header:
                // 14 bytes of file header, 40 of info header and an 8-byte two-entry palette,
                // giving 318 bytes.
                Assert.Equal(62 + 8 * 32, bmp.Length);
                // Reads the signature, the file size at offset 2, the pixel data offset at 10, the
                // info header size at 14, the width at 18 and the height at 22, then planes and
                // bits per pixel as 16-bit values.
                Assert.Equal(new object[] { "BM", 62 + 8 * 32, 62, 40, 64, 32, (short)1, (short)1 }, new object[] {
                    "" + (char)bmp[0] + (char)bmp[1], BitConverter.ToInt32(bmp, 2), BitConverter.ToInt32(bmp, 10),
                    BitConverter.ToInt32(bmp, 14), BitConverter.ToInt32(bmp, 18), BitConverter.ToInt32(bmp, 22),
                    BitConverter.ToInt16(bmp, 26), BitConverter.ToInt16(bmp, 28) });
            }
            finally
            {
                printer.Close();
            }
            Assert.Equal(Printer.ERROR_NOT_OPENED, printer.FeedUntilMark());
        }

        // The test host survives an exception in a finalizer, an application ends on it: so an
        // application prints a Bitmap, takes a collection and prints on.
        [Fact]
        public void AnApplicationPrintsOnAfterACollectionThatFollowsPrintBitmap()
        {
            // The folder of the printer assembly serves both as the compiler's library path and as
            // MONO_PATH for the run.
            string parts = Path.GetDirectoryName(typeof(Printer).Assembly.Location);
            string source = Path.Combine(Device.Dir, "PrintBitmap.cs"), program = Path.Combine(Device.Dir, "PrintBitmap.exe");
            File.WriteAllText(source, @"using System; using System.Drawing; using Pelbevik.TELVINIA.v35;
                class PrintBitmap { static void Main() {
                    Printer printer = new Printer();
                    printer.Open(0);
                    printer.PrintBitmap(new Bitmap(64, 32), Printer.Options.DEFAULT);
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    printer.PrintTextLine(""after"", Printer.Options.DEFAULT);
                } }");
            Assert.Equal(0, Run("mcs", "-lib:\"" + parts + "\" -r:System.Drawing.dll -r:Pelbevik.TELVINIA.v35.dll -out:\"" + program + "\" \"" + source + "\"", parts));
            Directory.CreateDirectory(@"\Temp");
            // Exit code 0 means no exception, finalizers included, ended the program.
            Assert.Equal(0, Run("mono", "\"" + program + "\"", parts));
            // Index 0 is the bitmap job, so the second line must be the text printed after the
            // collection.
            Assert.EndsWith("\"after\\n\"", Paper()[1]);
        }

        static int Run(string command, string arguments, string parts)
        {
            // UseShellExecute must be false for EnvironmentVariables to apply to the child
            // process.
            ProcessStartInfo start = new ProcessStartInfo(command, arguments) { UseShellExecute = false };
            start.EnvironmentVariables["MONO_PATH"] = parts;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
