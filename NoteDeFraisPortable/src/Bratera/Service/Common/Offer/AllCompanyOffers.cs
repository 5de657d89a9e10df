/*
 * Groups a company's current, future and previous offers, each a CompanyOfferWithDetails, into one
 * data contract. The parameterless constructor marked for Json.NET leaves all three null; the
 * other sets them directly, with previous offers optional. GetAllCompanyOffers flattens them into
 * one list of the base CompanyOffer type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common.Offer
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AllCompanyOffers
    {
        [DataMember]
        public Service.Offer.CompanyOfferWithDetails CurrentCompanyOffer { get; set; }
        [DataMember]
        public List<Service.Offer.CompanyOfferWithDetails> FutureCompanyOffers { get; set; }
        [DataMember]
        public List<Service.Offer.CompanyOfferWithDetails> PreviousCompanyOffers { get; set; }
        
        [JsonConstructor]
        public AllCompanyOffers() {}
        public AllCompanyOffers(Service.Offer.CompanyOfferWithDetails currentCompanyOffer, List<Service.Offer.CompanyOfferWithDetails> futureCompanyOffers, List<Service.Offer.CompanyOfferWithDetails> previousCompanyOffers = null)
        {
            CurrentCompanyOffer = currentCompanyOffer;
            FutureCompanyOffers = futureCompanyOffers;
            PreviousCompanyOffers = previousCompanyOffers;
        }

        /// <summary>
        /// Order is current, then previous, then future, with no sorting; a null part is skipped,
        /// so all three null give an empty list, and null entries inside a list are copied as they
        /// are.
        /// </summary>
        public List<CompanyOffer> GetAllCompanyOffers()
        {
            var allCompanyOffers = new List<CompanyOffer>();
            if (CurrentCompanyOffer != null)
            {
                allCompanyOffers.Add(CurrentCompanyOffer);
            }

            if (PreviousCompanyOffers != null)
            {
                allCompanyOffers.AddRange(PreviousCompanyOffers);
            }

            if (FutureCompanyOffers != null)
            {
                allCompanyOffers.AddRange(FutureCompanyOffers);
            }

            return allCompanyOffers;
        }
    }
}
