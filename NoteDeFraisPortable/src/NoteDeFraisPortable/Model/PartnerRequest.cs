/*
 * Persistable partner request holding an id, details text, a PartnerRequestSource and a date. The
 * two-argument constructor assigns a new Guid and DateTime.UtcNow. The empty constructor leaves Id
 * as Guid.Empty and RequestDate as DateTime.MinValue.
 */
using Bratera.Service;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public class PartnerRequest : IWithId, IPersistentObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string RequestDetails { get; set; }

        [DataMember]
        public PartnerRequestSource RequestSource { get; set; }

        [DataMember]
        public DateTime RequestDate { get; set; }

        public PartnerRequest()
        {

        }

        public PartnerRequest(string callDetails, PartnerRequestSource partnerCallSource)
        {
            Id = Guid.NewGuid();
            RequestDetails = callDetails;
            RequestSource = partnerCallSource;
            RequestDate = DateTime.UtcNow;
        }
    }
}
