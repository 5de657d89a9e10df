/*
 * Three serialized enums used in data import: bit flags for card import formats, flags for company
 * import options, and an import exception kind.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImportCardTypeFlag
    {
        /// <summary>
        /// Each member is a distinct power of two, from 1 (2^0) to 134217728 (2^27), 28 members in
        /// all, so formats combine by OR. For example, the second and sixth members give 2 | 32 =
        /// 34. No member is zero, so default(ImportCardTypeFlag) has no name.
        /// </summary>
        [EnumMember]
        Soge = 1,
        [EnumMember]
        Amex = 2,
        [EnumMember]
        HSBC = 4,
        [EnumMember]
        Santander = 8,
        [EnumMember]
        Belfius = 16,
        [EnumMember]
        CIC = 32,
        [EnumMember]
        SMC = 64,
        [EnumMember]
        UBS = 128,
        [EnumMember]
        LCL = 256,
        [EnumMember]
        CHASE = 512,
        [EnumMember]
        ADCB = 1024,
        [EnumMember]
        ALVONOR = 2048,
        [EnumMember]
        Palatine = 4096,
        [EnumMember]
        AmexAmerica = 8192,
        [EnumMember]
        CDN = 16384,
        [EnumMember]
        CaisseEpargne = 32768,
        [EnumMember]
        BankCourtois = 65536,
        [EnumMember]
        AlvonorFormatAutoImport = 131072,
        [EnumMember]
        MissionPlus = 262144,
        [EnumMember]
        SMCTXT = 524288,
        [EnumMember]
        UBSCSV = 1048576,
        [EnumMember]
        CreditMutuel = 2097152,
        [EnumMember]
        LCLFromAdmin = 4194304,
        [EnumMember]
        AirPlus = 8388608,
        [EnumMember]
        AirPlusCDF = 16777216,
        [EnumMember]
        HSBCTXT = 33554432,
        [EnumMember]
        Barclay = 67108864,
        [EnumMember]
        Custom = 134217728
    }

    /// <summary>
    /// Default is 0, meaning no option bit set; UsePayIdAsIdentifier is bit 1.
    /// </summary>
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImportCompanyDataConfigs
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        UsePayIdAsIdentifier = 1,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImportExceptionType
    {
        [EnumMember]
        DuplicatedIdentifier = 0,
    }

}
