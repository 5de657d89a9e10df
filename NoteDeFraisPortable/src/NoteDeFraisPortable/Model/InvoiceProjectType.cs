/*
 * Project input kinds. Text is 0, so the default value is Text, not None.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceProjectType
    {
        [EnumMember]
        Text,
        [EnumMember]
        None,
        [EnumMember]
        List
    }
}
