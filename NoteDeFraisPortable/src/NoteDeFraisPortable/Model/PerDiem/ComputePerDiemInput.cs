/*
 * Data-contract input for a per-diem computation: the days already computed, the day being added,
 * the invoice owner's id and optional extra data such as a chosen configuration id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ComputePerDiemInput
    {
        [DataMember]
        public List<PerDiemDailyExpenses> DailyExpenses { get; set; }
        [DataMember]
        public PerDiemDailyExpenses NewDayExpenses { get; set; }
        [DataMember]
        public Guid InvoiceOwnerId { get; set; }

        [DataMember(IsRequired = false)]
        public ExtraPerDiemData ExtraPerDiemData { get; set; }
    }
}
