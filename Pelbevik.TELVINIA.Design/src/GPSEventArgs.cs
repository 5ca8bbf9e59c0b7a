/*
 * Declares GPS event data that is written through setters into private fields. Each setter, except
 * RawData, copies its value into the matching field. No getters exist, so once a value is assigned
 * it cannot be read from outside the class. Reassigning a property simply overwrites the earlier
 * value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Pelbevik.TELVINIA
{
    public class GPSEventArgs : EventArgs
    {

        /// <summary>
        /// Unlike the other properties, this setter stores nothing, because no backing field exists
        /// for it.
        /// </summary>
        public string RawData
        {
            set
            {
            }
        }
        /// <summary>
        /// The UTC and current timestamps are stored separately, and the setters do not convert one
        /// into the other.
        /// </summary>
        private DateTime utcDateTime;
        private DateTime curDateTime;
        /// <summary>
        /// Holds a fix value as an int, with PositionFixChar kept as a separate string; the two are
        /// not kept in step.
        /// </summary>
        int positionFix;
        string positionFixChar;
        int satelliteCount;
        string satelliteMode;
        double altitude;
        string altUnit;
        /// <summary>
        /// Stored as strings apart from the numeric coordinates; nothing ties a direction to the
        /// sign of latitude or longitude.
        /// </summary>
        string latdir;
        string longdir;
        double speed;
        /// <summary>
        /// Each coordinate is kept in three independent forms, a double, a string and a WGS84
        /// double, and no conversion runs between them.
        /// </summary>
        double latitude;
        string strLatitude;
        double latitudeWGS84;
        double longitude;
        string strLongitude;
        double dblLongitudeWGS84;
        double azimuth;
        /// <summary>
        /// The three dilution-of-precision values are floats, while the other numeric fields are
        /// doubles.
        /// </summary>
        float pdop;
        float hdop;
        float vdop;
        /// <summary>
        /// Holds a reference to the caller's list, so later changes the caller makes to that list
        /// show up here.
        /// </summary>
        List<SatelliteInfo> satInfo;

        public DateTime UTCDateTime
        {
            set
            {
                this.utcDateTime = value;
            }
        }
        public DateTime CurDateTime
        {
            set
            {
                this.curDateTime = value;
            }
        }
        public int PositionFix
        {
            set
            {
                this.positionFix = value;
            }
        }
        public string PositionFixChar
        {
            set
            {
                this.positionFixChar = value;
            }
        }
        public int SatelliteCount
        {
            set
            {
                this.satelliteCount = value;
            }
        }
        public string SatelliteMode
        {
            set
            {
                this.satelliteMode = value;
            }
        }
        public double Altitude
        {
            set
            {
                this.altitude = value;
            }
        }
        public string AltUnit
        {
            set
            {
                this.altUnit = value;
            }
        }
        public string Latdir
        {
            set
            {
                this.latdir = value;
            }
        }
        public string Longdir
        {
            set
            {
                this.longdir = value;
            }
        }
        public double Speed
        {
            set
            {
                this.speed = value;
            }
        }
        public double Latitude
        {
            set
            {
                this.latitude = value;
            }
        }
        public string StrLatitude
        {
            set
            {
                this.strLatitude = value;
            }
        }
        public double LatitudeWGS84
        {
            set
            {
                this.latitudeWGS84 = value;
            }
        }
        public double Longitude
        {
            set
            {
                this.longitude = value;
            }
        }
        public string StrLongitude
        {
            set
            {
                this.strLongitude = value;
            }
        }
        public double DblLongitudeWGS84
        {
            set
            {
                this.dblLongitudeWGS84 = value;
            }
        }
        public double Azimuth
        {
            set
            {
                this.azimuth = value;
            }
        }
        public float PDOP
        {
            set
            {
                this.pdop = value;
            }
        }
        public float HDOP
        {
            set
            {
                this.hdop = value;
            }
        }
        public float VDOP
        {
            set
            {
                this.vdop = value;
            }
        }
        /// <summary>
        /// Assigning null is accepted and stored as is.
        /// </summary>
        public List<SatelliteInfo> SatInfo
        {
            set
            {
                this.satInfo = value;
            }
        }

    }
}
