/*
 * Carries one GPS reading to GPSReceived handlers: raw sentence text, times, fix, satellite data,
 * position, speed, heading and dilution of precision. The file also declares the GPSEventHandler
 * delegate that GPS.GPSReceived uses. All properties are write-only with empty setters, so nothing
 * assigned can be read back.
 */
namespace Pelbevik.TELVINIA.v35 {
    using System;
    using System.Collections.Generic;
    
    
    // GPSEventArgs class
    public class GPSEventArgs : EventArgs {
        public string RawData {
            set {
            }
        }
        
        public DateTime UTCDateTime {
            set {
            }
        }
        
        public DateTime CurDateTime {
            set {
            }
        }
        
        public int PositionFix {
            set {
            }
        }
        
        public string PositionFixChar {
            set {
            }
        }
        
        public int SatelliteCount {
            set {
            }
        }
        
        public string SatelliteMode {
            set {
            }
        }
        
        public double Altitude {
            set {
            }
        }
        
        public string AltUnit {
            set {
            }
        }
        
        public string Latdir {
            set {
            }
        }
        
        public string Longdir {
            set {
            }
        }

        public double Speed {
            set {
            }
        }

        public double Latitude {
            set {
            }
        }
        
        public string StrLatitude {
            set {
            }
        }
        
        /// <summary>
        /// LatitudeWGS84 and DblLongitudeWGS84 are set apart from the plain Latitude and Longitude
        /// values; because every setter is empty, setting one does not change the other.
        /// </summary>
        public double LatitudeWGS84 {
            set {
            }
        }
        
        public double Longitude {
            set {
            }
        }
        
        public string StrLongitude {
            set {
            }
        }
        
        public double DblLongitudeWGS84 {
            set {
            }
        }
        
        public double Azimuth {
            set {
            }
        }
        
        /// <summary>
        /// PDOP, HDOP and VDOP are position, horizontal and vertical dilution of precision, as
        /// reported in NMEA GSA sentences.
        /// </summary>
        public float PDOP {
            set {
            }
        }
        
        public float HDOP {
            set {
            }
        }
        
        public float VDOP {
            set {
            }
        }
        
        /// <summary>
        /// The setter stores nothing, so the passed List&lt;SatelliteInfo&gt; is not kept.
        /// </summary>
        public List<SatelliteInfo> SatInfo {
            set {
            }
        }
    }
    
    public delegate void GPSEventHandler(object sender, GPSEventArgs e);
}
