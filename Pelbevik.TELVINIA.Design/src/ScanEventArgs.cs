/*
 * Declares scan event data whose ScanData and ScanType setters store nothing.
 */
using System;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    public class ScanEventArgs : EventArgs
    {
        public string ScanData
        {
            set
            {
            }
        }
        public string ScanType
        {
            set
            {
            }
        }
    }
}
