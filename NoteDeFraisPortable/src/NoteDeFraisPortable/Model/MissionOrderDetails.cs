/*
 * Holds the end date and the departure and destination of a mission order, each kept both as a
 * display string and as optional Google Maps data.
 */
using Bratera.Service.Common;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public class MissionOrderDetails
    {
        public MissionOrderDetails(DateTime endDate, GoogleMapsData destinationGoogleMapsData = null, string destination = null, GoogleMapsData departureGoogleMapsData = null, string departure = null)
        {
            EndDate = endDate;
            // A destination string passed in wins; otherwise the Google Maps name with full
            // address is used, and the value stays null when both are null.
            Destination = destination ?? destinationGoogleMapsData?.NameWithFullAddress;
            // Destination has a private setter, so replacing DestinationGoogleMaps later does not
            // change the Destination text.
            DestinationGoogleMaps = destinationGoogleMapsData;
            // Uses the same rule as Destination: explicit text first, then the Google Maps full
            // address, else null.
            Departure = departure ?? departureGoogleMapsData?.NameWithFullAddress;
            DepartureGoogleMaps = departureGoogleMapsData;
        }

        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Destination adress
        /// </summary>
        [DataMember]
        public string Destination { get; private set; }

        /// <summary>
        /// Google maps data for destination address
        /// </summary>
        [DataMember]
        public GoogleMapsData DestinationGoogleMaps { get; set; }

        /// <summary>
        /// Departure address
        /// </summary>
        [DataMember]
        public string Departure { get; private set; }

        /// <summary>
        /// Google maps data for departure address
        /// </summary>
        [DataMember]
        public GoogleMapsData DepartureGoogleMaps { get; set; }
    }
}
