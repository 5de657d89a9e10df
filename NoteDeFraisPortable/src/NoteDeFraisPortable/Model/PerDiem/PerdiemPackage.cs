/*
 * Data-contract set of per-diem rates for one package: breakfast, lunch, night, dinner, lodging
 * and other expenses as decimals, plus the currency they are expressed in.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerdiemPackage
    {
        [DataMember]
        public decimal BreakFast { get; set; }

        [DataMember]
        public decimal Lunch { get; set; }

        [DataMember]
        public decimal Night { get; set; }

        [DataMember]
        public decimal Dinner { get; set; }

        [DataMember]
        public decimal Lodging { get; set; }

        [DataMember]
        public decimal OtherExpenses { get; set; }

        [DataMember]
        public string Currency { get; set; }
    }
}
