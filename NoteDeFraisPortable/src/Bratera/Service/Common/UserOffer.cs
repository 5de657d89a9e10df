/*
 * Links an optional user to an offer and a partner request, with a licence state and update time,
 * as a data contract.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserOffer : IWithId, IPersistentObject, IWithLastChangedBy
    {
        /// <summary>
        /// Each instance built in code, including through the other constructor via this(), starts
        /// with a freshly generated Id; deserialized objects take Id from the payload instead.
        /// </summary>
        public UserOffer()
        {
            Id = Guid.NewGuid();
        }

        public UserOffer(Guid? userId, Guid offerId, Guid partnerRequestId, LicenceState state, DateTime updateDate) : this()
        {
            User_Id = userId;
            Offer_Id = offerId;
            State = state;
            PartnerRequest_Id = partnerRequestId;
            UpdateDate = updateDate;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid? User_Id { get; set; }

        [DataMember]
        public Guid Offer_Id { get; set; }

        [DataMember]
        public Guid PartnerRequest_Id { get; set; }

        [DataMember]
        public LicenceState State { get; set; }

        [DataMember]
        public DateTime UpdateDate { get; set; }
    }
}
