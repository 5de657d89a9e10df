/*
 * Adds required StartTime and EndTime to every ExportFormat member; neither is nullable, so an
 * unset one serializes as DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExportFormatHistory : ExportFormat, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }

        public ExportFormatHistory() { }
    }
}
