/*
 * Adds a StartTime/EndTime pair and a LastChangedBy name to a stored card's fields. Having no
 * constructor of its own, each instance gets a fresh Id from VirtualCardInDb.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VirtualCardInDbHistory : VirtualCardInDb, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string LastChangedBy { get; set; }
    }
}
