/*
 * Declares a designer control whose flash, resolution, media subtype, white balance and brightness
 * setters all discard their values, and whose Dispose does nothing.
 */
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    public class DSCamera : System.Windows.Forms.UserControl
    {
        public bool Flash
        {
            set
            {
            }
        }
        /// <summary>
        /// A plain int with no validation; any value, including a negative one, is accepted and
        /// dropped.
        /// </summary>
        public int Resolution
        {
            set { }
        }
        public MediaSubTypes MediaSubType
        {
            set { }
        }
        public WhiteBalance WhiteBalance
        {
            set { }
        }
        public Brightness Brightness
        {
            set { }
        }
        protected override void Dispose(bool disposing)
        {

        }
    }
}
