/*
 * Tests the Cydevik camera wrapper directly, and both camera controls, Pelbevik.TELVINIA.Camera
 * and the v35 Camera, against the same expectations. The module type is written as ModuleType
 * under HKCU\SOFTWARE\CydeVik\Camera before a control is created, and Dispose deletes the key so
 * the next test starts from the default module. The controls are driven by property and method
 * name through the Controls helper, and results are read back from the camera.state values, so one
 * theory covers both control types.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cydevik.Camera;
using Microsoft.Win32;
using Xunit;

namespace SdkTests
{
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so the device is reset each time.
        /// </summary>
        public CameraTests() { Device.Reset(); }

        /// <summary>
        /// xUnit calls Dispose after each test, so a module written by one test does not carry into
        /// the next.
        /// </summary>
        public void Dispose() { Module(null); }

        /// <summary>
        /// A null argument deletes the key, and with false as the second argument the deletion does
        /// not throw when the key is absent. A number is written as ModuleType: 1 where the tests
        /// expect the BM500 rules, and 2 where they expect the BM350 rules.
        /// </summary>
        static void Module(int? type)
        {
            if (type == null)
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\CydeVik\Camera", false);
            else
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\CydeVik\Camera"))
                    key.SetValue("ModuleType", type.Value);
        }

        static string State(string key) { return Device.Value("camera.state", key); }

        [Fact]
        public void CydevikCameraPreviewsCapturesAndKeepsTheDeviceCode()
        {
            Cydevik.Camera.Camera camera = new Cydevik.Camera.Camera();
            CameraParameter param = new CameraParameter();
            param.preview_width = 24;
            param.preview_height = 18;
            param.brightness = 100;
            param.ef_mode = effect_mode.effect_sketch;
            // Before Open, a call fails with INVALID_HANDLE, and GetLastError reports the same
            // code afterwards.
            Assert.Equal(Cydevik.Camera.Camera.BB_CAMERA_CODE_ERR_INVALID_HANDLE, camera.PreviewStart(ref param));
            Assert.Equal(Cydevik.Camera.Camera.BB_CAMERA_CODE_ERR_INVALID_HANDLE, camera.GetLastError());

            using (Form form = new Form())
            {
                Assert.True(camera.Open(form.Handle));
                // A second Open on a camera that is already open returns false.
                Assert.False(camera.Open(form.Handle));
                Assert.Equal(0u, camera.PreviewStart(ref param));
                Assert.Equal("running", State("preview"));
                // The preview rectangle starts at 0,0 and takes preview_width and preview_height,
                // here 24 by 18.
                Assert.Equal("0,0,24,18", State("rect"));
                // The effect enum reaches the device as a number, and effect_sketch arrives as 4.
                Assert.Equal("4", State("effect"));

                param.contrast = 90;
                param.wb_mode = white_balance_mode.wb_cloudy;
                param.preview_zoom = 50;
                param.fr_mode = frame_rate_mode.rate_night_manual;
                camera.SetContrast(ref param);
                camera.SetWhiteBalance(ref param);
                camera.PreviewZoom(ref param);
                camera.SetNightMode(ref param);
                camera.SetStrobe(true);
                // Each setter sends its own field of param. Cloudy white balance arrives as 1,
                // night manual as 3, and strobe true as 1.
                Assert.Equal(new[] { "90", "1", "50", "3", "1" },
                    new[] { "contrast", "whitebalance", "zoom", "nightmode", "strobe" }.Select(State).ToArray());

                // The buffer holds two bytes per pixel, 24 x 18 x 2 = 864 bytes, and the device
                // fills every byte with 0xFF.
                byte[] frame = new byte[24 * 18 * 2];
                Assert.Equal(0u, camera.GetAppPreviewBuffer(ref frame));
                Assert.All(frame, b => Assert.Equal(0xFF, b));

                string file = Path.Combine(Device.Dir, "capture.jpg");
                param.capture_file_name = new StringBuilder(file);
                param.capture_width = 480;
                param.capture_height = 640;
                // Capture writes the file named by capture_file_name and records the size as width
                // x height, 480x640.
                Assert.Equal(0u, camera.Capture(ref param));
                Assert.True(File.Exists(file));
                Assert.Equal("480x640", State("capture"));

                // Pause and restart act on the same preview state.
                camera.PreviewPause();
                Assert.Equal("paused", State("preview"));
                camera.CameraRestartPreviewFromCapture();
                Assert.Equal("running", State("preview"));
                camera.PreviewStop();
                // The raw-data preview has its own running and stopped state, separate from the
                // normal preview.
                Assert.Equal(0u, camera.GetRawDataPreviewStart(ref param));
                Assert.Equal("running", State("rawdata"));
                camera.GetRawDataPreviewStop();
                Assert.Equal("stopped", State("rawdata"));

                Assert.True(camera.Close());
                Assert.False(camera.IsOpened());
                // After Close the handle is gone, so calls fail with INVALID_HANDLE just as they
                // did before Open.
                Assert.Equal(Cydevik.Camera.Camera.BB_CAMERA_CODE_ERR_INVALID_HANDLE, camera.SetContrast(ref param));
            }
        }

        [Theory]
        [InlineData(typeof(Pelbevik.TELVINIA.Camera))]
        [InlineData(typeof(Pelbevik.TELVINIA.v35.Camera))]
        public void CameraControlOpensPreviewsAndSavesUnderTheGivenName(Type type)
        {
            // The module is written before the control is created, so the control works under
            // those rules from the start.
            Module(1);
            Control camera = Controls.OnForm((Control)Activator.CreateInstance(type));
            string folder = Path.Combine(Device.Dir, "photos");
            // These settings are made before Open and must still reach the device. Under module 1,
            // brightness Level3 arrives as 125 and Gray as 14.
            Controls.Set(camera, "Brightness", "Level3");
            Controls.Set(camera, "Effect", "Gray");
            // With CaptureUserSaveMode true, the photo is saved under CaptureFilePath as
            // CaptureFileName plus .jpg, giving photos/shot.jpg. The photos folder is not created
            // here, so the control must create it.
            Controls.Set(camera, "CaptureUserSaveMode", true);
            Controls.Set(camera, "CaptureFilePath", folder);
            Controls.Set(camera, "CaptureFileName", "shot");

            Controls.Call(camera, "Open");
            Controls.Call(camera, "PreviewStart");
            Controls.Call(camera, "PreviewCapture");
            Assert.Equal("running", State("preview"));
            Assert.Equal("125", State("brightness"));
            Assert.Equal("14", State("effect"));
            Assert.True(File.Exists(Path.Combine(folder, "shot.jpg")));
            // A capture must append shutter.wav to the sound log while SoundPlayUse is left unset.
            Assert.EndsWith("shutter.wav\n", Device.Get("sound.log"));

            Controls.Call(camera, "PreviewPause");
            Assert.Equal("paused", State("preview"));
            Controls.Call(camera, "PreviewResume");
            Assert.Equal("running", State("preview"));
            Controls.Call(camera, "PreviewStop");
            Assert.Equal("stopped", State("preview"));
            Controls.Call(camera, "Close");
            Assert.Equal("0", State("open"));
            // The form is disposed so the next part starts from a fresh form.
            camera.FindForm().Dispose();

            // A camera inside a container on the form opens as well.
            Panel panel = Controls.OnForm(new Panel());
            // This control is not put on a form directly; it is added to a panel, and it must
            // still open from there.
            camera = (Control)Activator.CreateInstance(type);
            panel.Controls.Add(camera);
            Controls.Call(camera, "Open");
            Assert.Equal("1", State("open"));
            Controls.Call(camera, "Close");
            panel.FindForm().Dispose();
        }

        [Theory]
        [InlineData(typeof(Pelbevik.TELVINIA.Camera))]
        [InlineData(typeof(Pelbevik.TELVINIA.v35.Camera))]
        public void CameraControlSavesUnderTheTimeWithTheBM350Rules(Type type)
        {
            Module(2);
            Control camera = Controls.OnForm((Control)Activator.CreateInstance(type));
            string folder = Path.Combine(Device.Dir, "timed");
            // The folder is created first. Single fails if the control writes anything other than
            // exactly one file there.
            Directory.CreateDirectory(folder);
            Controls.Set(camera, "Effect", "Gray");
            // R_1600 is requested, yet under module 2 the capture is 480x640, while brightness
            // arrives as 45 and Gray as 3.
            Controls.Set(camera, "Resolution", "R_1600");
            Controls.Set(camera, "CaptureFilePath", folder);
            Controls.Set(camera, "SoundPlayUse", false);

            Controls.Call(camera, "Open");
            Controls.Call(camera, "PreviewStart");
            Controls.Call(camera, "PreviewCapture");
            Assert.Equal("45", State("brightness"));
            Assert.Equal("3", State("effect"));
            Assert.Equal("480x640", State("capture"));
            string saved = Directory.GetFiles(folder).Single();
            // Without CaptureUserSaveMode the name is an eight-digit and a six-digit group joined
            // by an underscore. The leading slash in the pattern assumes / as the path separator.
            Assert.Matches(@"/\d{8}_\d{6}\.jpg$", saved);
            // SoundPlayUse false must leave the sound log empty, with no shutter sound.
            Assert.Equal("", Device.Get("sound.log"));
            Controls.Call(camera, "Close");
            camera.FindForm().Dispose();
        }

        [Theory]
        [InlineData(typeof(Pelbevik.TELVINIA.Camera))]
        [InlineData(typeof(Pelbevik.TELVINIA.v35.Camera))]
        public void ModuleRulesForZoomResolutionBrightnessAndEffects(Type type)
        {
            // Default module: zoom moves a step at a time, also across levels, and a large resolution stops it.
            Control camera = Controls.OnForm((Control)Activator.CreateInstance(type));
            Controls.Call(camera, "Open");
            // Each step sets a level and records the zoom state. Under the default module this
            // gives Level1 0, Level2 25, Level3 50 and Level4 100, and a move from Level4 back to
            // Level1 reads 0.
            string[] zooms = new[] { "Level2", "Level1", "Level2", "Level3", "Level4", "Level1", "Level4" }
                .Select(level => { Controls.Set(camera, "PreviewZoom", level); return State("zoom"); }).ToArray();
            Assert.Equal(new[] { "25", "0", "25", "50", "100", "0", "100" }, zooms);
            Controls.Set(camera, "Brightness", "Level3");
            // Under the default module, brightness Level3 arrives as 128 and Sephia as 7.
            Assert.Equal("128", State("brightness"));
            Controls.Set(camera, "Effect", "Sephia");
            Assert.Equal("7", State("effect"));
            Controls.Set(camera, "Resolution", "R_1600");
            // After R_1600, Level3 reads 100 rather than 50, and a capture records 1200x1600.
            Controls.Set(camera, "PreviewZoom", "Level3");
            Assert.Equal("100", State("zoom"));
            Controls.Call(camera, "PreviewCapture");
            Assert.Equal("1200x1600", State("capture"));
            Controls.Call(camera, "Close");
            camera.FindForm().Dispose();

            // BM500: Sephia stays, R_800 captures at 960 x 1280, and Level2 to Level3 jumps to 100.
            Module(1);
            camera = Controls.OnForm((Control)Activator.CreateInstance(type));
            // Resolution and zoom are set before Open, so they must be applied when the control
            // opens.
            Controls.Set(camera, "Resolution", "R_320");
            Controls.Set(camera, "PreviewZoom", "Level2");
            Controls.Call(camera, "Open");
            Controls.Set(camera, "PreviewZoom", "Level3");
            Assert.Equal("100", State("zoom"));
            Controls.Set(camera, "Effect", "Sephia");
            Assert.Equal("6", State("effect"));
            Controls.Set(camera, "Brightness", "Level2");
            // Under module 1, brightness Level2 arrives as 150.
            Assert.Equal("150", State("brightness"));
            Controls.Set(camera, "Resolution", "R_800");
            Controls.Call(camera, "PreviewCapture");
            Assert.Equal("960x1280", State("capture"));
            Controls.Call(camera, "Close");
            camera.FindForm().Dispose();
        }

        [Theory]
        [InlineData(typeof(Pelbevik.TELVINIA.Camera))]
        [InlineData(typeof(Pelbevik.TELVINIA.v35.Camera))]
        public void ResizingKeepsTheAspectOfTheRotation(Type type)
        {
            Control camera = Controls.OnForm((Control)Activator.CreateInstance(type));
            // Setting Width sets Height to keep the aspect ratio: 240 wide gives 180, which is
            // 4:3.
            camera.Width = 240;
            Assert.Equal(180, camera.Height);
            // After PreviewRotation Portrate the ratio turns to 3:4, so 300 wide gives 400.
            Controls.Set(camera, "PreviewRotation", "Portrate");
            camera.Width = 300;
            Assert.Equal(400, camera.Height);
            camera.FindForm().Dispose();
        }
    }
}
