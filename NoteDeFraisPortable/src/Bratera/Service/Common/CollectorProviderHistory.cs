/*
 * Adds a serialized StartTime and EndTime to the collector provider record to satisfy
 * IWithStartTimeAndEndTime, keeping every inherited member and the UTC creation stamp.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CollectorProviderHistory : CollectorProvider, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
