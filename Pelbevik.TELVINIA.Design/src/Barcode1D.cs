/*
 * Supplies a 1D barcode component for the Compact Framework forms designer, with a property and
 * event surface but no device behavior. Every setter discards its value, isOpen always returns
 * true, the version getters return an empty string, and the nested message window handles nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Pelbevik.TELVINIA
{
    /// <summary>
    /// DesktopCompatibleAttribute(true) lets the desktop designer host the component, and
    /// ToolboxBitmapAttribute names its toolbox image. Category and Description on the properties
    /// below group and explain them in the Properties window.
    /// </summary>
    [Description("Represents controls in the 1D barcode device."), Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true),
                Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.Barcode1D")]
    public class Barcode1D : System.ComponentModel.Component
    {
        [Category("Settings"), Description("Gets a value indicating the open or closed status of the Bacode Device.\r\n")]
        public Boolean isOpen { get { return true; } }
        /// <summary>
        /// A setter-only property, like the others under Settings: it can be assigned but not read
        /// back, and assigning has no effect.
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
        [Category("Settings"), Description("Enable/Disable Scan. If scan is disable, then don`t come data of Barcode, if read the barcode.")]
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
        /// Unlike the settings above, Trigger carries no Category or Description, and its setter
        /// likewise discards the value.
        /// </summary>
        public Boolean Trigger
        {
            set
            {
            }
        }
        /// <summary>
        /// APIVersion, DecoderVersion and DriverVersion are getter-only and return a constant empty
        /// string.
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
        /// Uses the BacodeScanEventHandler delegate declared in Barcode2D.cs, so subscribers
        /// receive the sender and a ScanEventArgs.
        /// </summary>
        public event BacodeScanEventHandler BacodeScan;
        
        /// <summary>
        /// Adds nothing to the base Component disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Derives from MessageWindow, whose window receives messages through WndProc. This
        /// override neither handles them nor calls the base implementation.
        /// </summary>
        public class MsgHandler : MessageWindow
        {
            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
            {
            }
        }

    }
}
