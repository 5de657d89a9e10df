/*
 * Persisted record that links a user to an external user identifier; it lacks IWithLastChangedBy,
 * and Id stays Guid.Empty until assigned.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class IntegrationUserSettings : IWithId, IPersistentObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid User_Id { get; set; }

        [DataMember]
        public Guid Integration_Id { get; set; }

        [DataMember]
        public string ExternalUser_Id { get; set; }
    }
}
