/*
 * Drives the v35 BarcodeCamera through the Device helper. A symbol put under the "barcode" key is
 * expected to come back as a BacodeScan event, and settings are checked by reading values back
 * from barcode.state. Each test instance resets the device in its constructor and collects events
 * in a list shared with the scanner's thread. Scan waits for that list to grow, while ScansNothing
 * waits a fixed 300 ms and counts the absence of a new event as success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Pelbevik.TELVINIA.v35;
using Xunit;

namespace SdkTests
{
    public class BarcodeTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the device is reset before each one.
        /// </summary>
        public BarcodeTests() { Device.Reset(); }

        readonly List<ScanEventArgs> scans = new List<ScanEventArgs>();

        BarcodeCamera OpenScanner()
        {
            BarcodeCamera scanner = Controls.OnForm(new BarcodeCamera());
            // The handler runs on the scanner's thread, so adding to the list happens under a
            // lock.
            scanner.BacodeScan += (sender, e) => { lock (scans) scans.Add(e); };
            Assert.True(scanner.Open(true));
            return scanner;
        }

        ScanEventArgs Scan(string symbol)
        {
            int before = scans.Count;
            Device.Put("barcode", symbol);
            // Fails when WaitFor gives up, and returns the newest event, which is the one the put
            // produced.
            Assert.True(Device.WaitFor(() => scans.Count > before));
            return scans[scans.Count - 1];
        }

        bool ScansNothing(string symbol)
        {
            int before = scans.Count;
            Device.Put("barcode", symbol);
            // This is a fixed pause rather than a wait on an event, so "nothing scanned" means
            // nothing arrived within 300 ms.
            Thread.Sleep(300);
            // The file that Put wrote is removed so that a symbol nobody consumed does not linger
            // into later calls.
            File.Delete(Path.Combine(Device.Dir, "barcode"));
            return scans.Count == before;
        }

        [Fact]
        public void ScansRaiseBacodeScanUntilClosed()
        {
            BarcodeCamera scanner = OpenScanner();
            try
            {
                Assert.True(scanner.isOpen);
                // The leading number picks the symbology these tests expect: 21 gives EAN13 with
                // the data after the space, 45 gives QRCODE, and 0 and 5 give NOTAPPLICABLE.
                ScanEventArgs scan = Scan("21 4006381333931");
                Assert.Equal("4006381333931", scan.ScanData);
                Assert.Equal("EAN13", scan.ScanType);
                // A scan must append barcode.wav to the sound log; the last test turns
                // SoundPlayUse off and expects an empty log.
                Assert.EndsWith("barcode.wav\n", Device.Get("sound.log"));
                Assert.Single(scans);

                // Prefix and Suffix wrap the data, so 4006381333931 becomes [4006381333931].
                scanner.Prefix = "[";
                scanner.Suffix = "]";
                Assert.Equal("[4006381333931]", Scan("21 4006381333931").ScanData);
                // With ScanEnable off, the scanner is still open but raises no event.
                scanner.ScanEnable = false;
                Assert.True(ScansNothing("21 4006381333931"));
            }
            finally
            {
                // Closing in finally releases the scanner even when an assertion above fails, and
                // Close must report success.
                Assert.True(scanner.Close());
            }
            Assert.False(scanner.isOpen);
            Assert.True(ScansNothing("21 4006381333931"));

            // In a container: the imager preview starts, and disposing the form closes the scanner.
            Panel panel = Controls.OnForm(new Panel());
            scanner = new BarcodeCamera();
            panel.Controls.Add(scanner);
            Assert.True(scanner.Open(true));
            Assert.Equal(0, scanner.PreviewStart());
            // Disposing the form must close the scanner without a Close call, which drops the
            // device's open flag to 0.
            panel.FindForm().Dispose();
            Assert.Equal("0", Device.Value("barcode.state", "open"));
        }

        [Fact]
        public void SettingsVersionsWedgeAndImagerReachTheDevice()
        {
            // Written before the scanner opens. APIVersion and DecoderVersion must echo these
            // lines, and DriverVersion, which has no line here, reads 0.0.
            Device.Put("device", "barcode_api=1.2.3\nbarcode_decoder=Decoder 4.5.2 build 1130\n");
            BarcodeCamera scanner = OpenScanner();
            try
            {
                int saves = int.Parse(Device.Value("barcode.state", "saves"));
                scanner.DecodeMode = eTriggerMode.MODE_MULTIPLE;
                scanner.ScanEnable = true;
                // Each of the two setters is expected to save the device settings once, hence
                // saves + 2.
                Assert.Equal(saves + 2, int.Parse(Device.Value("barcode.state", "saves")));
                scanner.TimeoutBetweenSymbol = 500;
                scanner.DecodeOnTime = 30;
                scanner.PushingTriggerMode = false;
                scanner.Trigger = true;
                Assert.True(scanner.Trigger);
                // MODE_MULTIPLE reaches the device as 2, and PushingTriggerMode false as 0.
                Assert.Equal(new[] { "2", "500", "30", "0" }, new[] {
                    Device.Value("barcode.state", "decode_mode"), Device.Value("barcode.state", "timeout"),
                    Device.Value("barcode.state", "decode_on_time"), Device.Value("barcode.state", "pushing_trigger") });
                Assert.Equal("1.2.3", scanner.APIVersion);
                Assert.Equal("Decoder 4.5.2 build 1130", scanner.DecoderVersion);
                Assert.Equal("0.0", scanner.DriverVersion);

                Assert.False(scanner.GetVirtualWedgeState());
                Assert.True(scanner.SetVirtualWedgeState(true));
                Assert.True(scanner.GetVirtualWedgeState());

                scanner.Prefix = "[";
                Assert.True(scanner.SetDefault());
                // SetDefault must clear the prefix set just before it.
                Assert.Equal("", Device.Value("barcode.state", "prefix"));

                Assert.Equal(0, scanner.PreviewStart());
                Assert.Equal("streaming", Device.Value("barcode.state", "imager"));
                string file = Path.Combine(Device.Dir, "imager.bmp");
                Assert.Equal(0, scanner.PreviewCapture(file, 64, 48, true));
                Assert.True(File.Exists(file));
                Assert.Equal(0, scanner.PreviewStop());
                Assert.Equal("stopped", Device.Value("barcode.state", "imager"));
            }
            finally
            {
                scanner.Close();
            }
            // Closed: the wedge state is read by opening the scanner, and each call closes it again.
            Assert.True(scanner.GetVirtualWedgeState());
            Assert.False(scanner.isOpen);
            // Setting the wedge state on a closed scanner also opens and closes it again, and the
            // next read sees the new value.
            Assert.True(scanner.SetVirtualWedgeState(false));
            Assert.False(scanner.isOpen);
            Assert.False(scanner.GetVirtualWedgeState());
        }

        [Fact]
        public void SymbologyNamesAndNotApplicable()
        {
            BarcodeCamera scanner = OpenScanner();
            try
            {
                // With SoundPlayUse off, none of the three scans below may write to the sound log.
                scanner.SoundPlayUse = false;
                Assert.Equal("QRCODE", Scan("45 hello").ScanType);
                Assert.Equal("NOTAPPLICABLE", Scan("0 plain").ScanType);
                Assert.Equal("NOTAPPLICABLE", Scan("5 unnamed").ScanType);
                Assert.Equal("", Device.Get("sound.log"));
            }
            finally
            {
                scanner.Close();
            }
        }
    }
}
