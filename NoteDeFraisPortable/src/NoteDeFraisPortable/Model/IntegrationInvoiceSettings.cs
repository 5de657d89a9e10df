/*
 * Persisted record that links an internal invoice to its identifier in an external integration;
 * with no constructor, Id stays Guid.Empty until assigned.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationInvoiceSettings : IWithId, IPersistentObject, IWithLastChangedBy
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid Invoice_Id { get; set; }

        [DataMember]
        public Guid Integration_Id { get; set; }

        [DataMember]
        public string ExternalInvoice_Id { get; set; }
    }
}
