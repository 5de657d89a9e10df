/*
 * Records where an expense came from. InvoiceSource holds a single origin, while
 * InvoiceSourceDetails adds capture details that can be combined. Both are data contracts
 * serialized by member name.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Values 6 to 9 are unassigned; 10 onward covers the apps and later sources.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceSource
    {
        /// <summary>
        /// Email is 0, so a default or unset InvoiceSource reads as Email.
        /// </summary>
        [EnumMember]
        Email = 0,
        [EnumMember]
        Digidom = 1,
        [EnumMember]
        API = 2,
        [EnumMember]
        Travel = 3,
        [EnumMember]
        Card = 4,
        [EnumMember]
        Collector = 5,
        [EnumMember]
        Mobile = 10,
        [EnumMember]
        Web = 11,
        [EnumMember]
        Android = 12,
        [EnumMember]
        iOS = 13,
        [EnumMember]
        WindowsPhone = 14,
        [EnumMember]
        Transaction = 15,
        [EnumMember]
        Egencia = 16,
        [EnumMember]
        TravelPerk = 17,
        [EnumMember]
        BrateraCard = 18,
        [EnumMember]
        CustomImport = 19,
        [EnumMember]
        FlutterAndroidApp = 20,
        [EnumMember]
        FlutterIosApp = 21,
        /// <summary>
        /// InvalidSource is an ordinary numbered member, not the default.
        /// </summary>
        [EnumMember]
        InvalidSource = 22,
        [EnumMember]
        SynchroFromAdvance = 23,
    }

    /// <summary>
    /// Combinable details about how a receipt was captured, each on its own bit.
    /// </summary>
    [Flags]
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceSourceDetails
    {
        /// <summary>
        /// None being 0 means no detail is set. Test for it by equality, since HasFlag(None) is
        /// true for every value. For example, FastScan | Gallery is 3.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        FastScan = 1 << 0,
        [EnumMember]
        Gallery = 1 << 1,
        [EnumMember]
        ManualEntry = 1 << 2,
        [EnumMember]
        PDFSigned = 1 << 3,
    }
}
