/*
 * Serializable agency kind: one named agency at zero, Others for the rest.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum Agency
    {
        [EnumMember]
        Egencia,

        [EnumMember]
        Others,
    }
}
