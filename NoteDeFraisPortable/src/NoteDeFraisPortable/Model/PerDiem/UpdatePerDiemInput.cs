/*
 * Request to update a per diem: the invoice, optional deduction items, a flag to recompute steps
 * that defaults to false, and optional extra data.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdatePerDiemInput
    {
        [DataMember]
        public Invoice Invoice { get; set; }

        /// <summary>
        /// DeductedItems is a value type, so the ? lets this field be left null.
        /// </summary>
        [DataMember]
        public DeductedItems? DeductionItems { get; set; }

        [DataMember]
        public bool RecomputeSteps { get; set; }

        [DataMember(IsRequired = false)]
        public ExtraPerDiemData ExtraPerDiemData { get; set; }
    }
}
