/*
 * Holds a latitude, longitude and altitude as doubles, stored as given by the constructor with no
 * range or NaN check.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model {
    public class GpsData {

        public GpsData(double latitude, double longitude, double altitude) {
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.Altitude = altitude;
        }

        [DataMember()]
        public double Latitude { get; set; }

        [DataMember()]
        public double Longitude { get; set; }

        [DataMember()]
        public double Altitude { get; set; }
    }
}
