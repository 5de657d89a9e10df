/*
 * Serializable pair of mission identifiers sent to or from the web service. The two-argument
 * constructor stores its first Guid as MissionId and its second as MissionSourceId, and the empty
 * one leaves both at their default.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DuplicateMission
    {
        public DuplicateMission()
        {
        }
        public DuplicateMission(Guid invoiceId, Guid invoiceSourceId)
        {
            MissionId = invoiceId;
            MissionSourceId = invoiceSourceId;
        }

        [DataMember]
        public Guid MissionId { get; set; }
        [DataMember]
        public Guid MissionSourceId { get; set; }
    }
}
