/*
 * Describes what an environment supplies to a company or partner: service and web base URLs,
 * incoming and outgoing email addresses keyed by account type, legal documents and its custom
 * environment.
 */
using System.Collections.Generic;
using Bratera.Email;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common.Model.Environment
{
    public interface ICompanyOrPartnerEnvironment
    {
        string ServiceBaseUrl { get; }
        string WebBaseUrl { get; }

        /// <summary>
        /// These are read-only dictionaries, so callers cannot add or replace addresses through
        /// this interface.
        /// </summary>
        IReadOnlyDictionary<EmailReceiverAccountType, string> IncomingEmailAddresses { get; }
        IReadOnlyDictionary<EmailSenderAccountType, string> OutgoingEmailAddresses { get; }

        LegalDocuments LegalDocuments { get; }

        Companies.Metadata.CustomEnvironment CustomEnvironment { get; }

        string GetSenderEmailAddressBySenderAccountType(EmailSenderAccountType senderAccountType);
    }
}
