using System.Runtime.Serialization;

namespace Bratera.Service.Common.Payment
{
    /// <summary>
    /// The values are used in SQL procedures and StorageService, so they must not change.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum OrderType
    {
        /// <summary>
        /// Value 0.
        /// </summary>
        [EnumMember]
        AddOrUpdateOffer = 0,   // warning value used in sql procedures and StorageService
        /// <summary>
        /// Value 1.
        /// </summary>
        [EnumMember]
        NewSubscription = 1,
        /// <summary>
        /// Value 2.
        /// </summary>
        [EnumMember]
        AutoRenewal = 2,
        /// <summary>
        /// Value 3.
        /// </summary>
        [EnumMember]
        ManualRenew = 3,
        /// <summary>
        /// Value 4.
        /// </summary>
        [EnumMember]
        Regulation = 4,
        /// <summary>
        /// Value 5.
        /// </summary>
        [EnumMember]
        AddLicense = 5, // This is an add on subscription
        /// <summary>
        /// Value 6.
        /// </summary>
        [EnumMember]
        MRR = 6, // Monthly Recurring Revenue
    }
}
