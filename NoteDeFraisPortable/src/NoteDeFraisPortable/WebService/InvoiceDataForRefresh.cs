/*
 * Serializable pair of invoice and mission identifiers. The only constructor requires both, and
 * there is no parameterless constructor.
 */
using System;
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class InvoiceDataForRefresh
    {
        public InvoiceDataForRefresh(Guid invoiceId, Guid missionId)
        {
            InvoiceId = invoiceId;
            MissionId = missionId;
        }

        [DataMember]
        public Guid InvoiceId { get; set; }
        [DataMember]
        public Guid MissionId { get; set; }
    }
}
