/*
 * Describes a trip sent by a travel integration, with its traveler, destination, custom fields,
 * bookings and optional project. Start and end dates arrive as strings and are parsed only when
 * GetStartDate or GetEndDate is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput
{
    /// <summary>
    /// Unlike the booking types, which use an empty namespace, this contract sets its own data
    /// contract namespace, so its serialized elements are qualified by it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Trip
    {
        [DataMember(IsRequired = true)]
        [Description("External identifier of the trip.")]
        public string ExternalId { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Name of the trip.")]
        public string Name { get; set; }

        [DataMember(Name = "StartDate", IsRequired = true)]
        [Description("Start date of the trip.")]
        public string StartDateStr { get; set; }

        /// <summary>
        /// Parses StartDateStr with DateTime.TryParse under the current culture; null or
        /// unparseable text gives DateTime.MinValue rather than an error.
        /// </summary>
        public DateTime GetStartDate()
        {
            DateTime.TryParse(StartDateStr, out var result);
            return result;
        }

        [DataMember(Name = "EndDate", IsRequired = true)]
        [Description("End date of the trip.")]
        public string EndDateStr { get; set; }

        /// <summary>
        /// Same parsing rules as GetStartDate, applied to EndDateStr.
        /// </summary>
        public DateTime GetEndDate()
        {
            DateTime.TryParse(EndDateStr, out var result);
            return result;
        }

        [DataMember(IsRequired = true)]
        [Description("Destination city of the traveler.")]
        public string Destination { get; set; }

        [DataMember(IsRequired = false)]
        [Description("Description of the trip.")]
        public string Description { get; set; }

        [DataMember(IsRequired = true)]
        [Description("Mail of the traveler.")]
        public string UserMail { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of custom data field objects of the trip.")]
        public List<CustomDataField> CustomDataFields { get; set; }

        [DataMember(IsRequired = false)]
        [Description("List of bookings object that compose the trip.")]
        public List<TripBooking> Bookings { get; set; }

        /// <summary>
        /// Nullable, so a trip without a project leaves it null rather than Guid.Empty.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The project unique identifier of the trip.")]
        public Guid? ProjectId { get; set; }
    }
}
