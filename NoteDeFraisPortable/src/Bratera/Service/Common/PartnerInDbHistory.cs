/*
 * Extends PartnerInDb with StartTime and EndTime, the members IWithStartTimeAndEndTime requires,
 * both serialized with the data contract.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerInDbHistory : PartnerInDb, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
