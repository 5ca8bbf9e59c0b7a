/*
 * Declares a camera control for the designer, with a set of write-only settings and a group of
 * preview and capture commands. Each setter discards its value and each command method returns at
 * once without doing any work. As a result, settings and calls may come in any order, and repeated
 * calls have no effect. The Category and Description attributes group the settings under
 * "Settings" in the designer's property grid and supply their help text.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Pelbevik.TELVINIA
{
    [Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true), Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.DSCamera"),
        Description("Represents controls in Direct Show camera.")]
    public class Camera : System.Windows.Forms.UserControl
    {
        [Category("Settings"), Description("Gets or sets a value of Offset_X.")]
        public int Offset_X
        {
            // An empty setter, so the assigned offset is not stored anywhere.
            set { }
        }

        [Category("Settings"), Description("Gets or sets a value of Offset_X.")]
        public int Offset_Y
        {
            set { }
        }

        /// <summary>
        /// Typed by the PreviewRotation enum; like every setting here, the value is dropped when
        /// assigned.
        /// </summary>
        [Category("Settings"), Description("Gets or sets a value of PreviewRotation.")]
        public PreviewRotation PreviewRotation
        {
            set { }
        }

        [Category("Settings"), Description("Gets or sets a value of PreviewZoom.")]
        public PreviewZoom PreviewZoom
        {
            set { }
        }

        /// <summary>
        /// Together with CaptureFilePath this names a capture target, but neither setter stores its
        /// value, so PreviewCapture has no path to write to.
        /// </summary>
        [Category("Settings"), Description("Gets or sets a value of CaptureFileName.")]
        public string CaptureFileName
        {
            set { }
        }

        [Category("Settings"), Description("Gets or sets a value of CaptureFilePath.")]
        public string CaptureFilePath
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of CaptureStrobeOn.")]
        public bool CaptureStrobeOn
        {
            set { }

        }
        [Category("Settings"), Description("Gets or sets a value of Contrast.")]
        public uint Contrast
        {
            set { }
        }

        [Category("Settings"), Description("Gets or sets a value of Saturation.")]
        public uint Saturation
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of Brightness.")]
        public CameraBrightness Brightness
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of ImageQuality.")]
        public JPEGPreviewQuality ImageQuality
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of Effect.")]
        public VideoEffects Effect
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of WhiteBalance.")]
        public CameraWhiteBalance WhiteBalance
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of Flip.")]
        public FlipType Flip
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of FrameRate.")]
        public VideoFrameRate FrameRate
        {
            set { }
        }
        /// <summary>
        /// Distinct from PreviewRotation: it takes a CameraRotation value, and the setter ignores
        /// it as well.
        /// </summary>
        [Category("Settings"), Description("Gets or sets a value of Rotataion.")]
        public CameraRotation Rotataion
        {
            set { }
        }
        /// <summary>
        /// Typed by the Resolution enum here, whereas DSCamera declares its own Resolution as an
        /// int.
        /// </summary>
        [Category("Settings"), Description("Gets or sets a value of Resolution.")]
        public Resolution Resolution
        {
            set {
            }
        }
        [Category("Settings"), Description("Gets or sets a value of SoundPlayUse.")]
        public bool SoundPlayUse
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of CaptureUserSaveMode.")]
        public bool CaptureUserSaveMode
        {
            set { }
        }
        [Category("Settings"), Description("Gets or sets a value of SoundFilePath.")]
        public string SoundFilePath
        {
            set
            {
            }
        }

        /// <summary>
        /// Open and Close have empty bodies, so calling Close before Open, or either one twice,
        /// raises no error.
        /// </summary>
        public void Open()
        {

        }
        public void Close()
        {
        }
        /// <summary>
        /// None of the preview methods checks state, so calling PreviewCapture, PreviewPause or
        /// PreviewResume before PreviewStart simply returns.
        /// </summary>
        public void PreviewStart()
        {

        }
        public void PreviewStop()
        {

        }
        public void PreviewCapture()
        {

        }
        public void PreviewPause()
        {

        }
        public void PreviewResume()
        {

        }
        /// <summary>
        /// This override leaves the body empty and does not forward to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

        }
    }
}
