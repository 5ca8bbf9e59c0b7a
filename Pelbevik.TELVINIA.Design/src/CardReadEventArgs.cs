/*
 * Declares event data for a card read that has write-only string properties for the raw data and
 * three tracks, none of which keeps the value assigned to it.
 */
using System;
using Microsoft.WindowsCE.Forms;

namespace Pelbevik.TELVINIA
{
    public class CardReadEventArgs : EventArgs
    {

        /// <summary>
        /// Write-only: a handler that receives these arguments has no property it can read the data
        /// from.
        /// </summary>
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
}
