/*
 * A pair of decimal values: a plain value and a reimbursable one. The property keeps its spelling
 * as written.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ValuePoint
    {
        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public decimal ReimbusableValue { get; set; }
    }
}
