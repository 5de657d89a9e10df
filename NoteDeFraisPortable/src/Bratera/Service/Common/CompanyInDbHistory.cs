/*
 * Extends a stored company record with a start time, an end time and the last editor. It is
 * serialized under the same data contract namespace as the other export types.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyInDbHistory : CompanyInDb, NoteDeFraisPortable.Model.IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string LastChangedBy { get; set; }
    }
}
