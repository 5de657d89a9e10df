/*
 * Extends the stored payment instrument with a StartTime and EndTime window and a LastChangedBy
 * value, so each row records one state of an instrument over that window.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Utils;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PaymentInstrumentInDbHistory : PaymentInstrumentInDb, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
        [DataMember]
        public string LastChangedBy { get; set; }
    }
}
