/*
 * Carries up to four optional identifiers used as filters, and each defaults to null when the
 * constructor does not receive it.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UserOfferFilters
    {
        public UserOfferFilters(
            Guid? companyId = null,
            Guid? userId = null,
            Guid? userOfferId = null,
            Guid? offerId = null)
        {
            Company_Id = companyId;
            User_Id = userId;
            UserOffer_Id = userOfferId;
            Offer_Id = offerId;
        }

        /// <summary>
        /// Because IsRequired is false, a serialized form may omit any of these identifiers, and a
        /// missing one reads back as null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? Company_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? User_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? UserOffer_Id { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? Offer_Id { get; private set; }
    }
}
