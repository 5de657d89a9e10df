/*
 * Persisted data-contract record of one integration configured for a company: its type, status,
 * name, activation date, step, a password hash, and optional partner-integration and template
 * identifiers.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationCompanySetting : IWithId, IPersistentObject, IWithCompanyId, IWithLastChangedBy
    {
        /// <summary>
        /// Unlike the other integration records, this one does not generate an Id, so Id stays
        /// Guid.Empty until assigned.
        /// </summary>
        public IntegrationCompanySetting()
        {

        }

        /// <summary>
        /// The caller supplies the Id. ActivationDate, IntegrationStep, PartnerIntegration_Id,
        /// PasswordHash and Template_Id keep their defaults.
        /// </summary>
        public IntegrationCompanySetting(Guid id, Guid companyId, IntegrationType integrationType, IntegrationStatus integrationStatus, string integrationName)
        {
            Id = id;
            Company_Id = companyId;
            IntegrationType = integrationType;
            IntegrationStatus = integrationStatus;
            IntegrationName = integrationName;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid Company_Id { get; set; }

        [DataMember]
        public IntegrationType IntegrationType { get; set; }

        [DataMember]
        public IntegrationStatus IntegrationStatus { get; set; }

        [DataMember]
        public string IntegrationName { get; set; }

        [DataMember]
        public DateTime ActivationDate { get; set; }

        [DataMember]
        public int IntegrationStep { get; set; }

        [DataMember]
        public Guid? PartnerIntegration_Id { get; set; }

        [DataMember]
        public string PasswordHash { get; set; }

        [DataMember]
        public Guid? Template_Id { get; set; }
    }
}
