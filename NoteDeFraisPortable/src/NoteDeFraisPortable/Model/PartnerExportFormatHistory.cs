/*
 * Adds required StartTime and EndTime to PartnerExportFormat, mirroring ExportFormatHistory;
 * neither is nullable, so an unset one serializes as DateTime.MinValue.
 */
using System.Runtime.Serialization;
using System;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PartnerExportFormatHistory : PartnerExportFormat, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }

        public PartnerExportFormatHistory()
        {

        }
    }
}
