/*
 * Bit-flag export uses in a data contract. Each member owns one bit from 1 to 16, so
 * InvoiceAndPurchase | Balance gives 5.
 */
using System;
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.Model.DB
{
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    [Flags]
    public enum ExportUseType
    {

        [EnumMember]
        InvoiceAndPurchase = 1 << 0,

        [EnumMember]
        Advance = 1 << 1,

        [EnumMember]
        Balance = 1 << 2,

        [EnumMember]
        MissionOrder = 1 << 3,

        [EnumMember]
        Transaction = 1 << 4,
    }
}
