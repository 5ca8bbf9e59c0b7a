/*
 * Tests the WLan, LCD and camera wrappers against the simulated device. The constructor seeds a
 * card name and MAC, one DHCP lease, and a two-line scan list. Scan fields are SSID, BSSID, RSSI,
 * channel, auth, encryption and an ad-hoc flag, and the second entry's RSSI is not a number.
 * Connect requests are checked through wlan.state, backlight through backlight.state and the
 * camera through dscamera.state. The camera tests need a WinForms message loop, so they pump
 * Application.DoEvents while waiting.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Pelbevik.TELVINIA.v35;
using Xunit;

namespace SdkTests
{
    public class WLanTests
    {
        public WLanTests()
        {
            Device.Reset();
            Device.Put("device", "wlan_card=WLAN1\nwlan_mac=00:11:22:33:44:55\n");
            Device.Put("dhcp", "192.168.7.20 255.255.255.0 192.168.7.1\n");
            Device.Put("aps", "Office|00:0A:0B:0C:0D:01|-48|6|wpa2-psk|aes|0\nLobby|00:0A:0B:0C:0D:02|x|11|open|disabled|1\n");
        }

        /// <summary>
        /// Reads the value the most recent connect call wrote under the given key in wlan.state.
        /// </summary>
        static string Sent(string key) { return Device.Value("wlan.state", key); }

        [Fact]
        public void JoinsAnAccessPointFromTheScanAndLeavesIt()
        {
            WLan wlan = new WLan();
            Assert.True(wlan.Open());
            // Open turns the card on, but IPAddress stays empty until a connect succeeds.
            Assert.Equal(WLan.Status.On, wlan.WLanStatus);
            Assert.Equal("WLAN1", wlan.CardName);
            Assert.Equal("00:11:22:33:44:55", wlan.MAC);
            Assert.Equal("", wlan.IPAddress);

            // First is Office, so Connect takes its auth and encryption from the scan entry and
            // sends the given key with them.
            APINFO office = wlan.GetAPList().First();
            wlan.Connect(office, "secret");
            Assert.Equal("Office", wlan.SSID);
            Assert.Equal("00:0A:0B:0C:0D:01", wlan.BSSID);
            // The seeded lease line supplies address, mask and gateway in that order.
            Assert.Equal(new[] { "192.168.7.20", "255.255.255.0", "192.168.7.1" }, new[] { wlan.IPAddress, wlan.SubnetMask, wlan.Gateway });
            Assert.Equal(new[] { "wpa2-psk", "aes", "secret" }, new[] { Sent("auth"), Sent("encrypt"), Sent("key") });

            wlan.Disconnect();
            Assert.Equal("", wlan.SSID);
            Assert.Equal("", wlan.IPAddress);
            // Elsewhere is not in the scan list, so this connect does not take effect and SSID
            // stays empty.
            wlan.Connect("Elsewhere", WLan_Auth.OPEN, WLan_Encrypt.DISABLED, "");
            Assert.Equal("", wlan.SSID);

            // Re-seeding between calls shows that the card name and scan list are read again by
            // the later Connect. An SSID with spaces is matched as a whole.
            Device.Put("device", "wlan_card=WirelessLAN1\n");
            Device.Put("aps", "Warehouse North Gate 2|00:0A:0B:0C:0D:03|-50|1|open|disabled|0\n");
            wlan.Connect("Warehouse North Gate 2", WLan_Auth.OPEN, WLan_Encrypt.DISABLED, "");
            Assert.Equal(new[] { "WirelessLAN1", "Warehouse North Gate 2" }, new[] { wlan.CardName, wlan.SSID });
            Assert.True(wlan.Close());
            Assert.Equal(WLan.Status.Off, wlan.WLanStatus);
        }

        [Fact]
        public void EveryConnectOverloadSendsWhatItIsGiven()
        {
            WLan wlan = new WLan();
            wlan.Open();
            APINFO lobby = wlan.GetAPList()[1];
            // WepConnect with a scan entry takes auth from the entry (open for Lobby) and sends
            // the key index and key as given.
            wlan.WepConnect(lobby, "2", "0123456789");
            Assert.Equal(new[] { "Lobby", "open", "2", "0123456789" }, new[] { wlan.SSID, Sent("auth"), Sent("key_index"), Sent("key") });
            wlan.WepConnect("Office", WLan_Auth.SHARED, WLan_Encrypt.WEP, "1", "abc");
            Assert.Equal(new[] { "Office", "shared", "wep", "1" }, new[] { wlan.SSID, Sent("auth"), Sent("encrypt"), Sent("key_index") });
            // The bool is sent as hidden "1" or "0". Overloads without a security method send an
            // empty security value.
            wlan.Connect(lobby, "1", "k", true);
            Assert.Equal(new[] { "Lobby", "1", "" }, new[] { Sent("ssid"), Sent("hidden"), Sent("security") });
            wlan.Connect("Office", WLan_Auth.WPA_PSK, WLan_Encrypt.TKIP, "1", "k", false);
            Assert.Equal(new[] { "Office", "wpa-psk", "0" }, new[] { Sent("ssid"), Sent("auth"), Sent("hidden") });
            // The longer overloads also send the security method, user, password and the
            // save-password flag as "1" or "0".
            wlan.Connect(lobby, "1", "k", false, WLan_Security.PEAP, "user", "pass", true);
            Assert.Equal(new[] { "Lobby", "peap", "user", "pass", "1" },
                new[] { Sent("ssid"), Sent("security"), Sent("user"), Sent("password"), Sent("save_password") });
            wlan.Connect("Office", WLan_Auth.WPA2, WLan_Encrypt.AES, "1", "", false, WLan_Security.TLS, "u2", "p2", false);
            Assert.Equal(new[] { "Office", "wpa2", "tls", "u2", "0" },
                new[] { Sent("ssid"), Sent("auth"), Sent("security"), Sent("user"), Sent("save_password") });
            wlan.Close();
        }

        [Fact]
        public void AccessPointListParsing()
        {
            WLan wlan = new WLan();
            wlan.Open();
            var list = wlan.GetAPList();
            Assert.Equal(2, list.Count);
            // The first scan line maps field by field, with RSSI parsed as a signed number and
            // channel as an unsigned one.
            Assert.Equal(new object[] { "Office", "00:0A:0B:0C:0D:01", -48, 6u, "wpa2-psk", "aes" }, new object[] {
                list[0].szSSID, list[0].szMAC, list[0].lRSSI, list[0].nChannel, list[0].szAuth, list[0].szEncrypt });
            // Lobby's RSSI of "x" cannot be parsed and comes back as 0.
            Assert.Equal(0, list[1].lRSSI);
            Assert.Equal(11u, list[1].nChannel);

            var ex = wlan.GetAPListEx();
            // The last column sets bAdhoc: 0 gives false and 1 gives true.
            Assert.Equal(new[] { false, true }, ex.Select(ap => ap.bAdhoc));
            Assert.Equal("Lobby", ex[1].szSSID);

            // An empty scan entry gives empty lists from both calls.
            Device.Put("aps", "");
            Assert.Empty(wlan.GetAPList());
            Assert.Empty(wlan.GetAPListEx());
            wlan.Close();
        }

        [Fact]
        public void LcdSendsBacklightLevelsAndPanelPower()
        {
            LCD lcd = new LCD();
            // Levels are recorded one lower than the number in the enum name: Levl12 is sent as
            // "11" and Levl03 as "2".
            lcd.BattBrightness = LCD.Brightness.Levl12;
            lcd.ACBrightness = LCD.Brightness.Levl03;
            Assert.Equal("11", Device.Value("backlight.state", "battery"));
            Assert.Equal("2", Device.Value("backlight.state", "ac"));
            // PowerOff and PowerOn are told apart by the panel_power value, "4" and "1"
            // respectively.
            lcd.PowerOff();
            Assert.Equal("4", Device.Value("backlight.state", "panel_power"));
            lcd.PowerOn();
            Assert.Equal("1", Device.Value("backlight.state", "panel_power"));
        }

        [Fact]
        public void DSCameraOpensOnFirstPaintWithItsSettingsAndCapturesOnClick()
        {
            // Properties are set before the form is shown. The camera opens only on its first
            // paint, so the test pumps messages until open reads "1".
            DSCamera camera = Controls.OnForm(new DSCamera());
            camera.MediaSubType = Pelbevik.DSCamera.Camera.MediaSubTypes.MST_RGB565;
            camera.WhiteBalance = DSCamera.WhiteBalanceEnum.Cloudy;
            Form form = camera.FindForm();
            form.Show();
            Assert.True(Device.WaitFor(() => { Application.DoEvents(); return Device.Value("dscamera.state", "open") == "1"; }));
            // The open count is saved so the check below shows that a repaint does not open the
            // camera again.
            string opens = Device.Value("dscamera.state", "opens");
            camera.Invalidate();
            Application.DoEvents();
            // The values sent at open are RGB565 as "1", the control's bounds as rect, brightness
            // "3" (never set by this test) and Cloudy as "2".
            Assert.Equal(new[] { opens, "1", "0,0,200,150", "3", "2" }, new[] { "opens", "subtype", "rect", "brightness", "whitebalance" }
                .Select(key => Device.Value("dscamera.state", key)));

            camera.Flash = true;
            camera.Resolution = 2;
            Assert.True(camera.StartPreview());
            Assert.Equal(new[] { "1", "2", "running" }, new[] { "flash", "resolution", "preview" }.Select(key => Device.Value("dscamera.state", key)));
            Assert.True(camera.PausePreview());
            Assert.True(camera.StopPreview());
            string still = Path.Combine(Device.Dir, "still.jpg");
            Assert.True(camera.CaptureStillImage(still));
            Assert.True(File.Exists(still));

            // A click saves one new Pic_*.jpg in \My Documents. Comparing against the earlier
            // listing finds exactly that file, which is then deleted.
            Directory.CreateDirectory(@"\My Documents");
            string[] before = Directory.GetFiles(@"\My Documents", "Pic_*.jpg");
            Controls.Raise(camera, "OnClick");
            string picture = Directory.GetFiles(@"\My Documents", "Pic_*.jpg").Except(before).Single();
            File.Delete(picture);

            Assert.True(camera.Close());
            // Once closed, the camera refuses to capture.
            Assert.False(camera.CaptureStillImage(still));
            form.Dispose();
        }

        [Fact]
        public void DirectShowCameraOfPart004()
        {
            Pelbevik.DSCamera.Camera camera = new Pelbevik.DSCamera.Camera();
            string still = Path.Combine(Device.Dir, "still.jpg");
            // Capturing before Open fails.
            Assert.False(camera.CaptureStillImage(still));
            using (Form form = new Form())
            {
                Assert.True(camera.Open(form, 0, 0, 240, 180, Pelbevik.DSCamera.Camera.MediaSubTypes.MST_YV12));
                Assert.True(camera.StartPreview());
                Assert.True(camera.PausePreview());
                Assert.True(camera.StopPreview());
                Assert.True(camera.SetResolution(1));
                Assert.True(camera.SetFlash(true));
                Assert.True(camera.AutoFocus());
                Assert.True(camera.SetBrightness(Pelbevik.DSCamera.Camera.BRIGHTNESS.MINUS_1));
                Assert.True(camera.SetWhiteBalance(Pelbevik.DSCamera.Camera.WHITE_BALANCE.TUNGSTEN));
                // Each setter is recorded: rect from the Open arguments, MST_YV12 as "0",
                // resolution and flash and autofocus as "1", MINUS_1 as "2" and TUNGSTEN as "3".
                Assert.Equal(new[] { "0,0,240,180", "0", "1", "1", "1", "2", "3" },
                    new[] { "rect", "subtype", "resolution", "flash", "autofocus", "brightness", "whitebalance" }
                    .Select(key => Device.Value("dscamera.state", key)));
                Assert.True(camera.CaptureStillImage(still));
                Assert.True(File.Exists(still));
                Assert.True(camera.Close());
            }
        }
    }
}
