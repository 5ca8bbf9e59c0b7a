/*
 * Four parse methods, one per NMEA sentence type named; each takes one line and does nothing with
 * it.
 */
namespace Pelbevik.TELVINIA.v35 {
    public class GPSData {
        public void GSA_Parse(string line) {
        }
        
        public void GSV_Parse(string line) {
        }
        
        public void GGA_Parse(string line) {
        }
        
        public void RMC_Parse(string line) {
        }
    }
}
