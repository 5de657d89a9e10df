using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Object used for migration to keep old source properties names in memory from V2SourceInvoices table
    /// </summary>
    public enum InvoiceSourceV2 : byte
    {
        /// <summary>
        /// Legacy codes stored as bytes; InvoiceSource uses the same names with values multiplied
        /// by 100.
        /// </summary>
        WebDesktopApp = 0,
        WebMobileApp = 1,
        TabletApp = 2,
        MobileApp = 3
    }

    /// <summary>
    /// Source of invoice creation
    /// </summary>
    [DataContract(Namespace = Constants.DataContract.Namespace)]
    public enum InvoiceSource
    {
        #region Properties
        /// <summary>
        /// Cloud Service
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        CloudService = 0,
        /// <summary>
        /// WebDesktopApp
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        WebDesktopApp = 100,
        /// <summary>
        /// WebMobileApp
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        WebMobileApp = 200,
        /// <summary>
        /// TabletApp
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        TabletApp = 300,
        /// <summary>
        /// MobileApp
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        MobileApp = 400,
        /// <summary>
        /// API
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        API = 500,
        /// <summary>
        /// HubPSA
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        HubPSA = 999,
        /// <summary>
        /// ERP
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        ERP = 1000,
        /// <summary>
        /// WebApi
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        WebApi = 1100,
        /// <summary>
        /// API key
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        APIKey = 1200,
        /// <summary>
        /// Standalone BI
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        StandaloneBI = 1300,
        /// <summary>
        /// BankTransaction
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        BankTransaction = 1400,
        /// <summary>
        /// BIMessage
        /// </summary>
        [EnumMember]
        [LocalizationKey.LocalizedResource(LocalizationKey.NaturesSources)]
        BIMessage = 1500,
        /// <summary>
        /// Fees generated in manager app
        /// </summary>
        [EnumMember]
        NoteDeFraisWeb = 1600,
        /// <summary>
        /// Fees generated in Mobile app
        /// </summary>
        [EnumMember]
        NoteDeFraisMobile = 1700,
        /// <summary>
        /// Fees generated in Tablet app
        /// </summary>
        [EnumMember]
        NoteDeFraisTablet = 1800,
        /// <summary>
        /// Fees generated with Anywhere
        /// </summary>
        [EnumMember]
        Anywhere = 1900,
        /// <summary>
        /// Application for Vellatro team
        /// </summary>
        [EnumMember]
        VellatroExplorer = 2000,
        #endregion Properties
    }
}
