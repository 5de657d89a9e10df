/*
 * Holds one company's settings for the Alvonor virtual card service. It extends the base contract
 * that carries the certificate thumbprint, and GetDefault builds a prefilled instance.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.WebService;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AlvonorCompanyConfig : AlvonorConfigurationData
    {
        [DataMember]
        public string EndpointUrl { get; set; }

        [DataMember]
        public string ActivityEndpointUrl { get; set; }

        /// <summary>
        /// Number of days a card may be used; GetDefault sets 7.
        /// </summary>
        [DataMember]
        public int CardsNumberOfUsageDays { get; set; }

        /// <summary>
        /// Nullable, so it may be left unset; GetDefault sets 1.
        /// </summary>
        [DataMember]
        public int? CardsMaximumNumberOfAuthorizations { get; set; }

        [DataMember]
        public string MaxAmountAcount { get; set; }

        [DataMember]
        public string AccountId { get; set; }

        [DataMember]
        public DateTime CertificateExpirationDate { get; set; }

        [DataMember]
        public DateTime? TransacSyncStartDate { get; set; }

        [DataMember]
        public DateTime? LastSentNotifExpirationDate { get; set; }

        /// <summary>
        /// Builds a new instance on each call from fixed values and the current local date. The
        /// certificate expiry is two years after today and the transaction sync start is midnight
        /// today. LastSentNotifExpirationDate stays null.
        /// </summary>
        public static AlvonorCompanyConfig GetDefault()
        {
            return new AlvonorCompanyConfig
            {
                AccountId = "<ACCOUNT_ID>",
                ActivityEndpointUrl = "https://liv-ssl-vpc-ws.activity.vc-ppc.as8677.net/wsvc-webservice/activity/PRG_LIV_ALVONOR",
                CardsNumberOfUsageDays = 7,
                CardsMaximumNumberOfAuthorizations = 1,
                CertificateExpirationDate = DateTime.Today.AddYears(2),
                CertificateThumbprint = "<CERTIFICATE_THUMBPRINT>",
                EndpointUrl = "https://liv-ssl-vpc-ws.virtualcard-ppc.as8677.net/virtualcard/PRG_LIV_ALVONOR",
                MaxAmountAcount = "1000",
                TransacSyncStartDate = DateTime.Today.Date
            };
        }
    }
}
