/*
 * Carries the results of a barcode scan and of a magnetic card read to event handlers.
 * ScanEventArgs holds the scanned text and a type label, while CardReadEventArgs holds the raw
 * read plus three separate track strings. Every field starts as an empty string, so reading an
 * unset property gives "" rather than null.
 */
using System;

#region EventArgs
namespace Pelbevik.TELVINIA.v35
{
    /// <summary>
    /// Subscribers to scan events must match this signature; it takes only ScanEventArgs, not card
    /// read arguments.
    /// </summary>
    public delegate void BacodeScanEventHandler(object sender, ScanEventArgs e);

    public class ScanEventArgs : EventArgs
    {
        protected string _ScanData = "";
        protected string _ScanType = "";
        public ScanEventArgs()
        {
        }
        public string ScanData
        {
            get { return this._ScanData; }
            set { _ScanData = value; }
        }
        public string ScanType
        {
            get { return this._ScanType; }
            set { _ScanType = value; }
        }
    }

    public class CardReadEventArgs : EventArgs
    {
        /// <summary>
        /// Protected fields let a subclass fill the data directly without the setters.
        /// </summary>
        protected string rawdata = "";
        protected string trackdata1 = "";
        protected string trackdata2 = "";
        protected string trackdata3 = "";

        public CardReadEventArgs()
        {
        }

        public string RawData
        {
            get { return this.rawdata; }
            set { rawdata = value; }
        }

        public string TrackData1
        {
            get { return this.trackdata1; }
            set { trackdata1 = value; }
        }

        public string TrackData2
        {
            get { return this.trackdata2; }
            set { trackdata2 = value; }
        }

        public string TrackData3
        {
            get { return this.trackdata3; }
            set { trackdata3 = value; }
        }
    }
}
#endregion EventArgs
