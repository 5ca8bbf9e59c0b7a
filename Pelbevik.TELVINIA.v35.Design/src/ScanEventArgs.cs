/*
 * Carries scanned data and its type to handlers of the BacodeScanEventHandler delegate; both
 * setters store nothing.
 */
namespace Pelbevik.TELVINIA.v35 {
    using System;
    
    
    public class ScanEventArgs : EventArgs {
        public string ScanData {
            set {
            }
        }
        
        public string ScanType {
            set {
            }
        }
    }
    
    public delegate void BacodeScanEventHandler(object sender, ScanEventArgs e);
}
