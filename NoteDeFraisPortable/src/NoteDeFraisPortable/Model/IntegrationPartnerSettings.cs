/*
 * Persisted data-contract record that ties an internal partner to its external identifier for one
 * integration type, along with the date it was activated.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationPartnerSettings : IWithId, IPersistentObject, IWithLastChangedBy
    {
        public IntegrationPartnerSettings()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so Id is set to a fresh Guid before the other
        /// fields are assigned.
        /// </summary>
        public IntegrationPartnerSettings(IntegrationType integrationType, Guid partner_Id, string externalPartner_Id, DateTime activationDate) : this()
        {
            IntegrationType = integrationType;
            Partner_Id = partner_Id;
            ExternalPartner_Id = externalPartner_Id;
            ActivationDate = activationDate;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public IntegrationType IntegrationType { get; set; }

        [DataMember]
        public Guid Partner_Id { get; set; }

        [DataMember]
        public string ExternalPartner_Id { get; set; }

        [DataMember]
        public DateTime ActivationDate { get; set; }
    }
}
