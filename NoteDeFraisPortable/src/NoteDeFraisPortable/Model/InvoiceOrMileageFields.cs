/*
 * Selects invoice or mileage fields with values 1 and 2; default 0 matches neither.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceOrMileageFields
    {
        [EnumMember]
        Invoice = 1,
        [EnumMember]
        Mileage = 2
    }
}
