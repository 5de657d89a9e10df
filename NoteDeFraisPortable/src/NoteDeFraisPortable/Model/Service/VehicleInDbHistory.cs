/*
 * Time-bounded snapshot of a stored vehicle row, adding a validity window and a last-changed-by
 * value.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Service
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VehicleInDbHistory : VehicleInDb, IWithStartTimeAndEndTime
    {

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string LastChangedBy { get; set; }
    }
}
