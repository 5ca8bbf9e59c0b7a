using Microsoft.Win32;
using System;
using System.ComponentModel;
using Microsoft.CompactFramework.Design;


namespace Pelbevik.TELVINIA.v35
{
    // CardReadEventArgs class
    public class CardReadEventArgs : System.EventArgs
    {
        public string RawData
        {
            set
            {

            }
        }

        public string TrackData1
        {
            set
            {

            }
        }

        public string TrackData2
        {
            set
            {

            }
        }

        public string TrackData3
        {
            set
            {

            }
        }
    }

    [ToolboxBitmap("Pelbevik.TELVINIA.v35.CardReader")]
    [Description("Represents controls in the cardreader device.")]
    [DesktopCompatible(true)]
    public class CardReader : Component
    {
        public delegate void SetTextCallback(string text);


        /// <summary>
        ///      Gets the openning state of the CardReader
        ///  </summary>
        /// <remarks>
        ///   The value returns the TRUE if the cardReader is opened
        /// </remarks>
        [CategoryAttribute("Settings")]
        [Description("Gets the openning state of the CardReader")]
        public bool isOpen
        {
            get;
        }

        // gets Card Data
        /// <summary>
        ///     Occurs after the CardReader is read.
        /// </summary>
        [Description("Occurs after the CardReader is read.")]
        protected virtual void OnCardRead(CardReadEventArgs e)
        {
        }

        /// <summary>
        ///     Occurs after the CardReader is read.
        /// </summary>
        [Description("Occurs after the CardReader is read.")]
        public event CardReaderEventHandler CardRead;

        protected override void Dispose(bool disposing)
        {
        }

        public void Close()
        {
        }
    }

    public delegate void CardReaderEventHandler(object sender, CardReadEventArgs e);
}
