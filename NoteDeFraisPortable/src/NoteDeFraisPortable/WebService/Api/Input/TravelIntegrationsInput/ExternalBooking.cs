/*
 * Extends a trip booking with details from an external booking source: its trip link, company,
 * booker, traveler, approval state, payment method and custom fields. Raw strings are kept as
 * received and read back through derived members.
 */
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input.TravelIntegrationsInput
{
    [DataContract(Namespace = "")]
    public class ExternalBooking : TripBooking
    {
        [DataMember]
        public string TripLink { get; set; }

        [DataMember]
        public Company Company { get; set; }

        /// <summary>
        /// The person who booked the trip
        /// </summary>
        [DataMember]
        public Person Booker { get; set; }

        /// <summary>
        /// The person for whom the booking is made
        /// </summary>
        [DataMember]
        public Person Traveler { get; set; }

        [DataMember(Name = "ApprovalState")]
        public string ApprovalStateStr { get; set; }
        /// <summary>
        /// Maps only the exact upper-case strings PENDING, APPROVED and REJECTED; any other text,
        /// lower case or null gives null, and assignments are ignored so the value always follows
        /// ApprovalStateStr.
        /// </summary>
        public BookingApprovalStateEnum? ApprovalStateValue
        {
            get
            {
                switch (ApprovalStateStr)
                {
                    case "PENDING":
                        return BookingApprovalStateEnum.Pending;
                    case "APPROVED":
                        return BookingApprovalStateEnum.Approved;
                    case "REJECTED":
                        return BookingApprovalStateEnum.Rejected;
                    default:
                        return null;
                }
            }
            set
            {
                return;
            }
        }


        [DataMember]
        public string PaymentMethod { get; set; }

        [DataMember(IsRequired = false)]
        public List<CustomDataField> CustomDataFields { get; set; }

        [System.Obsolete("Please do not use this, GetTripId instead")]
        [DataMember(IsRequired = false)]
        public string TripId { get; set; }

        /// <summary>
        /// Prefers TripId when it has non-whitespace text; otherwise returns TripLink up to its
        /// first question mark, for example trip/42?lang=fr gives trip/42, and TripLink must then
        /// be non-null.
        /// </summary>
        public string GetTripId()
        {
            return string.IsNullOrWhiteSpace(TripId) ? TripLink.Split('?')[0] : TripId;
        }
    }
}
