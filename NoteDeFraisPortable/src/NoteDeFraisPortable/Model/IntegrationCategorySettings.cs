/*
 * Persisted data-contract record that links an internal category to its identifier in one external
 * integration. It can also carry an external journal identifier.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationCategorySettings : IWithId, IPersistentObject, IWithLastChangedBy
    {
        /// <summary>
        /// Each new instance gets a fresh Id.
        /// </summary>
        public IntegrationCategorySettings()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Sets its own new Id instead of chaining to the parameterless constructor;
        /// ExternalJournal_Id stays null.
        /// </summary>
        public IntegrationCategorySettings(Guid categoryId, Guid integrationId, string externalCategoryId)
        {
            Id = Guid.NewGuid();
            Category_Id = categoryId;
            Integration_Id = integrationId;
            ExternalCategory_Id = externalCategoryId;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid Category_Id { get; set; }

        [DataMember]
        public Guid Integration_Id { get; set; }

        [DataMember]
        public string ExternalCategory_Id { get; set; }

        [DataMember]
        public string ExternalJournal_Id { get; set; }
    }
}
