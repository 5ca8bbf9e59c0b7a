/*
 * Supplies a 2D barcode component for the Compact Framework forms designer, with the same members
 * as Barcode1D and differing only in description texts. It also declares the scan event delegate
 * that both components use. Setters discard their values, isOpen always returns true, and the
 * version getters return an empty string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;




namespace Pelbevik.TELVINIA
{
    /// <summary>
    /// Signature of the BacodeScan event on both Barcode1D and Barcode2D: the sender plus a
    /// ScanEventArgs.
    /// </summary>
    public delegate void BacodeScanEventHandler(object sender, ScanEventArgs e);
    /// <summary>
    /// The attributes after Description mark the component as desktop compatible for the designer
    /// and name its toolbox bitmap after the component's full type name.
    /// </summary>
    [Description("Represents controls in the 2D barcode device.\r\n\r\n"), Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true),
                 Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.Barcode2D")]
    public class Barcode2D : System.ComponentModel.Component
    {
        [Category("Settings"), Description("Gets a value indicating the open or closed status of the Bacode Device.")]
        public Boolean isOpen { get { return true; } }
        /// <summary>
        /// Setter-only, like every property under Settings here: values can be assigned but not
        /// read back, and assigning has no effect.
        /// </summary>
        [Category("Settings"), Description("Gets or sets a the prefix.")]
        public String Prefix
        {
            set
            {
            }

        }

        [Category("Settings"), Description("Gets or sets a suffix.")]
        public String Suffix
        {
            set
            {
            }
        }

        [Category("Settings"), Description("Gets or sets a SoundFilePath.")]
        public String SoundFilePath
        {
            set
            {
            }
        }

        [Category("Settings"), Description("Gets or sets a SoundPlayUse.")]
        public Boolean SoundPlayUse
        {
            set
            {
            }
        }
        [Category("Settings"), Description("Enable/Disable Scan. If scan is disable, then don`t come data of Barcode, if read the barcode.\r\n\r\n")]
        public Boolean ScanEnable
        {
            set
            {
            }
        }
        [Category("Settings"), Description("Gets or sets a Decode Mode.")]
        public BarcodeDecodeMode DecodeMode
        {
            set
            {

            }
        }

        [Category("Settings"), Description("Gets or sets a interval time in Continous Mode.")]
        public int TimeoutBetweenSymbol
        {
            set
            {

            }
        }

        [Category("Settings"), Description("Gets or sets a Decoding continuous time.")]
        public int DecodeOnTime
        {
            set
            {
            }
        }

        [Category("Settings"), Description("Gets or sets a Decision the usage of side button.")]
        public Boolean PushingTriggerMode
        {
            set
            {
            }
        }

        /// <summary>
        /// Trigger has no designer Category or Description, and its setter also discards the value.
        /// </summary>
        public Boolean Trigger
        {
            set
            {
            }
        }
        /// <summary>
        /// The three version properties are getter-only and return a constant empty string.
        /// </summary>
        public String APIVersion
        {
            get
            {
                return "";
            }
        }
        public String DecoderVersion
        {
            get
            {
                return "";
            }
        }
        public String DriverVersion
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// Declared with the delegate above, the same as the event on Barcode1D.
        /// </summary>
        public event BacodeScanEventHandler BacodeScan;
        /// <summary>
        /// Nested MessageWindow subclass whose WndProc override neither handles messages nor passes
        /// them to the base implementation.
        /// </summary>
        public class MsgHandler : MessageWindow
        {
            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
            {
            }
        }
        
        /// <summary>
        /// Adds nothing to the base Component disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }
}
