/*
 * Declares a card reader component for the forms designer whose members do no work. OnCardRead has
 * an empty body, isOpen always returns false, and Close and Dispose return at once. The CardRead
 * event can be subscribed to, but nothing in this class raises it, so attached handlers are never
 * called from here.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    public delegate void CardReaderEventHandler(object sender, CardReadEventArgs e);

    [Description("Represents controls in the cardreader device."), Microsoft.CompactFramework.Design.ToolboxBitmapAttribute("Pelbevik.TELVINIA.CardReader"),
            Microsoft.CompactFramework.Design.DesktopCompatibleAttribute(true)]
    public class CardReader : System.ComponentModel.Component
    {

        public delegate void SetTextCallback(string text);

        #region Events

        [Description("Occurs after the CardReader is read.")]
        public event CardReaderEventHandler CardRead;

        [Description("Occurs after the CardReader is read.")]
        protected virtual void OnCardRead(CardReadEventArgs e)
        {
        }

        #endregion
        /// <summary>
        /// Fixed at false, and calling Close does not change it.
        /// </summary>
        [Category("Settings"), Description("Gets the openning state of the CardReader")]
        public Boolean isOpen { get { return false; } }

        #region method
        protected override void Dispose(bool disposing)
        {
        }
        public void Close()
        {
        }
        #endregion

    }
}
