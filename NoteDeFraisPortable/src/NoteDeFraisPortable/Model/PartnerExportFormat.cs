/*
 * Adds a partner identifier to the BaseExportFormat members, in the shared data contract
 * namespace.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerExportFormat : BaseExportFormat
    {
        public PartnerExportFormat()
        {
        }

        [DataMember]
        public Guid Partner_Id { get; set; }
    }
}
