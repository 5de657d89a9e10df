/*
 * Holds the fixed settings of a company or partner environment: service and web base URLs,
 * incoming and outgoing email addresses keyed by mailbox kind, legal documents and custom
 * settings. Every value is set once through the constructor and exposed read-only. The only
 * behaviour is looking up a sender address by its kind.
 */
using Bratera.Email;
using Bratera.Service.Common.Model.Companies.Metadata;
using NoteDeFraisPortable.Model;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Environment
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyOrPartnerEnvironment : ICompanyOrPartnerEnvironment
    {
        public CompanyOrPartnerEnvironment(
            string serviceBaseUrl,
            string webBaseUrl,
            IReadOnlyDictionary<EmailReceiverAccountType, string> incomingEmailAddresses,
            IReadOnlyDictionary<EmailSenderAccountType, string> outgoingEmailAddresses,
            LegalDocuments legalDocuments,
            CustomEnvironment customEnvironment)
        {
            ServiceBaseUrl = serviceBaseUrl;
            WebBaseUrl = webBaseUrl;
            IncomingEmailAddresses = incomingEmailAddresses;
            OutgoingEmailAddresses = outgoingEmailAddresses;
            LegalDocuments = legalDocuments;
            CustomEnvironment = customEnvironment;
        }

        [DataMember]
        public string ServiceBaseUrl { get; }

        [DataMember]
        public string WebBaseUrl { get; }

        [DataMember]
        public IReadOnlyDictionary<EmailReceiverAccountType, string> IncomingEmailAddresses { get; }

        [DataMember]
        public IReadOnlyDictionary<EmailSenderAccountType, string> OutgoingEmailAddresses { get; }

        [DataMember]
        public LegalDocuments LegalDocuments { get; }

        [DataMember]
        public CustomEnvironment CustomEnvironment { get; }


        /// <summary>
        /// Returns null when no outgoing dictionary was supplied, and also when the kind has no
        /// entry, because TryGetValue leaves the out value at its default. Callers cannot tell
        /// which of the two cases occurred.
        /// </summary>
        public string GetSenderEmailAddressBySenderAccountType(EmailSenderAccountType senderAccountType)
        {
            if (OutgoingEmailAddresses == null)
                return null;

            OutgoingEmailAddresses.TryGetValue(senderAccountType, out var emailSenderAccount);
            return emailSenderAccount;
        }
    }
}
