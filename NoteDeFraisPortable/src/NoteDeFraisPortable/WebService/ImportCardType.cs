/*
 * Lists the card and bank statement formats that can be imported, one enum member per format. The
 * same institution appears several times when it has more than one format, for instance Soge,
 * SogeExcel and SogeTxt. Each member has an EnumMember attribute for data-contract serialization
 * and a System.ComponentModel Description that holds a format tag: csv, pdf, txt, xlsx, xls or
 * cdf.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// The data-contract namespace is part of this enum's serialized identity, so changing it stops
    /// serialized values from matching the contract.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImportCardType
    {
        /// <summary>
        /// None is 0, the value any unassigned ImportCardType field holds, and its Description is
        /// empty, unlike every other member.
        /// </summary>
        [Description("")]
        [EnumMember]
        None = 0,

        /// <summary>
        /// Values are set explicitly, so reordering members never renumbers them, and an existing
        /// number must not change.
        /// </summary>
        [Description("csv")]
        [EnumMember]
        Amex = 1,

        [Description("csv")]
        [EnumMember]
        Soge = 2,

        [Description("csv")]
        [EnumMember]
        HSBC = 3,

        [Description("csv")]
        [EnumMember]
        Santander = 4,

        [Description("pdf")]
        [EnumMember]
        Belfius = 5,

        [Description("pdf")]
        [EnumMember]
        CIC = 6,

        [Description("pdf")]
        [EnumMember]
        SMC = 7,

        [Description("pdf")]
        [EnumMember]
        UBS = 8,

        [Description("txt")]
        [EnumMember]
        LCL = 9,

        [Description("csv")]
        [EnumMember]
        CHASE = 10,

        [Description("pdf")]
        [EnumMember]
        ADCB = 11,

        [Description("csv")]
        [EnumMember]
        ALVONOR = 12,

        [Description("xlsx")]
        [EnumMember]
        Palatine = 13,

        [Description("csv")]
        [EnumMember]
        AmexAmerica = 14,

        [Description("txt")]
        [EnumMember]
        CDN = 15,

        [Description("csv")]
        [EnumMember]
        CaisseEpargne = 16,

        [Description("txt")]
        [EnumMember]
        AlvonorFormatAutoImport = 17,

        [Description("txt")]
        [EnumMember]
        BankCourtois = 18,

        [Description("txt")]
        [EnumMember]
        MissionPlus = 19,

        [Description("txt")]
        [EnumMember]
        SMCTXT = 20,

        [Description("csv")]
        [EnumMember]
        UBSCSV = 21,

        [Description("csv")]
        [EnumMember]
        CreditMutuel = 22,

        [Description("txt")]
        [EnumMember]
        LCLFromAdmin = 23,

        [Description("csv")]
        [EnumMember]
        AirPlus = 24,

        /// <summary>
        /// AirPlusCDF is the only member tagged cdf; the AirPlus member at 24 is tagged csv.
        /// </summary>
        [Description("cdf")]
        [EnumMember]
        AirPlusCDF = 25,

        [Description("txt")]
        [EnumMember]
        HSBCTXT = 26,

        [Description("csv")]
        [EnumMember]
        Barclay = 27,

        /// <summary>
        /// Custom is tagged csv like many other formats, so its Description alone does not set it
        /// apart.
        /// </summary>
        [Description("csv")]
        [EnumMember]
        Custom = 28,

        [Description("csv")]
        [EnumMember]
        BGLBNPP = 29,

        [Description("csv")]
        [EnumMember]
        BBVA = 30,

        [Description("csv")]
        [EnumMember]
        Caixa = 31,

        [Description("txt")]
        [EnumMember]
        CICTXT = 32,

        [Description("csv")]
        [EnumMember]
        AmexGL1025 = 33,

        [Description("xlsx")]
        [EnumMember]
        CaExcel = 34,

        /// <summary>
        /// SogeExcel is the only member tagged xls, while the other spreadsheet formats, such as
        /// Palatine, CaExcel and NeuflizeOBC, are tagged xlsx.
        /// </summary>
        [Description("xls")]
        [EnumMember]
        SogeExcel = 35,

        [Description("txt")]
        [EnumMember]
        C2A = 36,

        [Description("txt")]
        [EnumMember]
        Sabadell = 37,

        [Description("txt")]
        [EnumMember]
        SogeTxt = 38,

        [Description("txt")]
        [EnumMember]
        VisaVCF4 = 39,

        [Description("xlsx")]
        [EnumMember]
        NeuflizeOBC = 40,

        [Description("csv")]
        [EnumMember]
        AmexGL1022 = 41,

        [Description("csv")]
        [EnumMember]
        CaisseEpargneV2 = 42,

        [Description("txt")]
        [EnumMember]
        Cornecard = 43,
        
		[Description("txt")]
        [EnumMember]
        Corporate = 44,

        [Description("csv")]
        [EnumMember]
        Comarch = 45,

        [Description("txt")]
        [EnumMember]
        Murex = 46,

        [Description("txt")]
        [EnumMember]
        BpTxt = 47,

        [Description("xlsx")]
        [EnumMember]
        AmexTGWExcel = 48,

        /// <summary>
        /// VisaVCF4_4 and VisaVCF4 (39) both carry txt, so only the enum value tells them apart.
        /// </summary>
        [Description("txt")]
        [EnumMember]
        VisaVCF4_4 = 49,

        [Description("csv")]
        [EnumMember]
        HSBC_2 = 50,

        [Description("txt")]
        [EnumMember]
        LCLFromAdminForGA = 51,

        [Description("txt")]
        [EnumMember]
        RDG = 52,

        [Description("csv")]
        [EnumMember]
        ALVONOR_PC = 53,

        [Description("txt")]
        [EnumMember]
        AmexApac = 54,

        [Description("txt")]
        [EnumMember]
        AmexAmer = 55,

        /// <summary>
        /// Values run without gaps from 0 to 56, so the next new format would take 57.
        /// </summary>
        [Description("xlsx")]
        [EnumMember]
        SantanderExcel = 56,
    }

}
