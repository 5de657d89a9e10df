using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    /// Values are sparse: 0, 1, 4, 5 and 6, with no 2 or 3; keep them as they are since they are
    /// serialized.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum CommunicationType
    {
        /// <summary>
        /// Registration of invoices / refunds with BusinessProjectDetail
        /// </summary>
        [Description("Registration of invoices / registration")]
        [EnumMember]
        A0 = 0,

        /// <summary>
        /// Modification of invoices / refunds with BusinessProjectDetail
        /// Fault on the registration of invoices / registration
        /// </summary>
        [Description("Modification of invoices / records (registry errors)")]
        [EnumMember]
        A1 = 1,

        /// <summary>
        /// Modification Regime Invoice TTC / HT for travelers
        /// </summary>
        [Description("Modification Invoice Regime of Travelers")]
        [EnumMember]
        A4 = 4,

        /// <summary>
        /// Registration of VAT refunds for travelers
        /// </summary>
        [Description("Registration of VAT refunds for travelers")]
        [EnumMember]
        A5 = 5,

        /// <summary>
        /// Modification of VAT refunds for travelers
        /// </summary>
        [Description("Modification of VAT refunds for travelers")]
        [EnumMember]
        A6 = 6
    }
}
