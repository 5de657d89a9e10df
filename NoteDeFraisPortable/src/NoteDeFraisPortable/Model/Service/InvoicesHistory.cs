/*
 * Invoice record extended with a start time, an end time and the name of the last editor, with the
 * time window exposed through IWithStartTimeAndEndTime.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.DB;

namespace NoteDeFraisPortable.Model.Service
{
    public class InvoicesHistory : InvoiceWithRawData, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
        [DataMember]
        public string LastChangedBy { get; set; }
    }
}
