/*
 * Bit flags selecting image analyses. Each non-zero member is its own bit, so QualityDetection |
 * InvoiceDetection = 2 | 8 = 10 asks for both, and None (0) asks for none.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImageFeaturesAnalysisEnum
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        QualityDetection = 2,
        [EnumMember]
        ForgeryDetection = 4,
        [EnumMember]
        InvoiceDetection = 8
    }
}
