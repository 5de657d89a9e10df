using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A rule of a virtual card, with the invoice subword (key and formatted value) it sets.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VirtualCardRule : Rule
    {
        [Column(nameof(InvoiceSubword_Key))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string InvoiceSubword_Key { get; set; }

        [Column(nameof(InvoiceSubword_Value))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string InvoiceSubword_Value { get; set; }
    }
}
