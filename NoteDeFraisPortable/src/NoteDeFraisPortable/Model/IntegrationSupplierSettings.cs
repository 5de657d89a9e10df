/*
 * Persisted data-contract record that links an internal supplier to its identifier in one external
 * integration.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationSupplierSettings : IWithId, IPersistentObject, IWithLastChangedBy
    {
        public IntegrationSupplierSettings()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Sets its own new Id instead of chaining to the parameterless constructor; keep both in
        /// step if Id creation changes.
        /// </summary>
        public IntegrationSupplierSettings(Guid supplierId, Guid integrationId, string externalSupplierId)
        {
            Id = Guid.NewGuid();
            Supplier_Id = supplierId;
            Integration_Id = integrationId;
            ExternalSupplier_Id = externalSupplierId;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid Supplier_Id { get; set; }

        [DataMember]
        public Guid Integration_Id { get; set; }

        [DataMember]
        public string ExternalSupplier_Id { get; set; }
    }
}
