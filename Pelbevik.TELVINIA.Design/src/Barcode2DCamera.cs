/*
 * Declares a 2D barcode camera control whose members keep no state: every setter discards its
 * value, isOpen always reports true and the three version getters return empty strings. The class
 * attributes mark it as usable in the desktop designer and name its toolbox bitmap resource. No
 * order of calls is needed, because no member depends on another.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Pelbevik.TELVINIA
{
    [Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true), Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.Barcode2DCamera")]
    [Description("Represents controls in 2D barcode camera")]
    public class Barcode2DCamera : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Constant true, so callers that check it before scanning always proceed; nothing else in
        /// the class changes it.
        /// </summary>
        public Boolean isOpen { get { return true; } }
        /// <summary>
        /// Write-only, like the other settings here: the designer and callers can assign it but
        /// never read it back.
        /// </summary>
        public int Offset_X
        {
            set
            {
            }
        }

        public int Offset_Y
        {
            set
            {
            }
        }
        public String Prefix
        {
            set
            {
            }

        }

        public String Suffix
        {
            set
            {
            }
        }
        public String SoundFilePath
        {
            set
            {
            }
        }
        public Boolean SoundPlayUse
        {
            set
            {
            }
        }
        public Boolean ScanEnable
        {
            set
            {
            }
        }
        public Barcode2DCameraDecodeMode DecodeMode
        {
            set
            {

            }
        }
        public int TimeoutBetweenSymbol
        {
            set
            {

            }
        }
        public int DecodeOnTime
        {
            set
            {
            }
        }
        public Boolean PushingTriggerMode
        {
            set
            {
            }
        }
        public Boolean Trigger
        {
            set
            {
            }
        }
        /// <summary>
        /// Returns an empty string rather than null, so callers can use the result without a null
        /// check.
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
        /// Subscribers attach here, but nothing in this class raises the event.
        /// </summary>
        public event BacodeScanEventHandler BacodeScan;
        
        /// <summary>
        /// Body is empty and base.Dispose is not called, so disposing runs no cleanup in this
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

        }

        /// <summary>
        /// Nested MessageWindow subclass; its WndProc override has an empty body and does not call
        /// the base WndProc.
        /// </summary>
        public class MsgHandler : MessageWindow
        {
            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
            {
            }
        }
    }
}
