/*
 * Serialized expense states and the filters used to list them. InvoiceState has explicit values, 0
 * to 4 and then 99 to 108, so stored numbers keep their meaning. InvoiceStateFilter is implicitly
 * numbered 0 to 8.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceState
    {
        [EnumMember]
        Uploading = 0,
        [EnumMember]
        Uploaded = 1,
        [EnumMember]
        Ready = 2,
        [EnumMember]
        Validated = 3,
        [EnumMember]
        ValidatedByAccountant = 4,
        [EnumMember]
        Rejected = 99,
        [EnumMember]
        Invoiced = 100,
        [EnumMember]
        None = 101,
        [EnumMember]
        NotSynced = 102,
        [EnumMember]
        InConfiguration = 103,
        [EnumMember]
        Picture = 105,
        [EnumMember]
        Pending = 106,
        [EnumMember]
        Undefined = 107,
        [EnumMember]
        InProgress = 108,
        /// <summary>
        /// These aliases share values with earlier members: Active equals Validated (3), and Draft
        /// and Empty equal Uploading (0). Comparing Draft with Uploading is therefore true.
        /// Enum.ToString on 0 may return any of the three names.
        /// </summary>
        Active = Validated,
        Draft = Uploading,
        // A new expense made from a picture: its picture is still to be uploaded.
        Empty = Uploading,
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum InvoiceStateFilter
    {
        [EnumMember]
        InProgress,
        [EnumMember]
        Submitted,
        [EnumMember]
        InValidation,
        [EnumMember]
        Rejected,
        [EnumMember]
        ValidatedAndExported,
        [EnumMember]
        UnClassified,
        [EnumMember]
        Closed,
        [EnumMember]
        Approved,
        [EnumMember]
        None,
        /// <summary>
        /// Alias with the same value as UnClassified, 5.
        /// </summary>
        Unassigned = UnClassified,
    }
}
