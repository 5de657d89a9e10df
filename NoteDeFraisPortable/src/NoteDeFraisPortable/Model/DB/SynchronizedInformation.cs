/*
 * Bundles the identifiers a sync needs into named tuples. These are the company id and client
 * code, the user id with two external ids from the user's configuration settings, the payment
 * instrument, and the transaction id with its external id.
 */
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class SynchronizedInformation
    {
        public SynchronizedInformation() { }

        /// <summary>
        /// company, user and transaction are dereferenced, so none may be null. paymentInstrument
        /// is stored as given.
        /// </summary>
        public SynchronizedInformation(ICompanyPublicApi company, User user, PaymentInstrument paymentInstrument, Bratera.Service.Common.TransactionInDb transaction)
        {
            (string userExternalId, string adminExternalId) = new Tuple<string, string>(null, null);
            // When GetConfigurationSettings returns null the lookup is skipped, and both ids keep
            // the null set by the tuple above. The AdminExternalId setting fills the slot named
            // managerExternalId.
            user.GetConfigurationSettings()?.TryGetValue("UserExternalId", out userExternalId);
            user.GetConfigurationSettings()?.TryGetValue("AdminExternalId", out adminExternalId);
            CompanyInfo = (company.Id, company.ClientCode);
            UserInfo = (user.Id, (userExternalId, adminExternalId));
            CardInfo = paymentInstrument;
            TransactionInfo = (transaction.Id, transaction.ExternalId);
        }

        [DataMember]
        public (Guid companyId, string companyClientCode) CompanyInfo { get; set; }

        [DataMember]
        public (Guid userId, (string userExternalId, string managerExternalId)) UserInfo { get; set; }

        [DataMember]
        public PaymentInstrument CardInfo { get; set; }

        [DataMember]
        public (Guid transactionId, string transactionExternalId) TransactionInfo { get; set; }
    }
}
