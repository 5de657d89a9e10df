using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.DB
{
    /// <summary>
    /// A flags enum. Members are written as hex literals, one bit each, so None = 0x00000001 is 1 and
    /// Centimes = 0x00000010 is 16. Keep these literals, because stored values depend on them.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum ValueFormat
    {
        /// <summary>
        /// Not zero, so None can still appear combined with other members.
        /// </summary>
        [EnumMember]
        None = 0x00000001,
        [EnumMember]
        Absolue = 0x00000002,
        [EnumMember]
        Sign = 0x00000004,
        [EnumMember]
        Dixieme = 0x00000008,
        [EnumMember]
        Centimes = 0x00000010,
        [EnumMember]
        Millieme = 0x00000020,
        [EnumMember]
        Millionth = 0x00000040,
        [EnumMember]
        MultipleDix = 0x00000080,
        [EnumMember]
        MultipleCent = 0x00000100,
        [EnumMember]
        MultipleMille = 0x00000200,
        [EnumMember]
        MultipleMillionth = 0x00000400
    }
}
