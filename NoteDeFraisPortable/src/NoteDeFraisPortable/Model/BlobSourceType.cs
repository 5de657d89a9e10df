/*
 * Tells what a stored blob holds: an image, a PDF, or a logo kind split into web and mobile
 * variants.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// SourceType enum
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum BlobSourceType
    {
        [EnumMember]
        Image = 0,
        [EnumMember]
        Pdf = 1,
        /// <summary>
        /// The logo members come in Web/Mobile pairs on consecutive values, 2 and 3, then 4 and 5.
        /// </summary>
        [EnumMember]
        PartnerOrCompanyLogoForWeb = 2,
        [EnumMember]
        PartnerOrCompanyLogoForMobile = 3,
        [EnumMember]
        CollectorProviderLogoForWeb = 4,
        [EnumMember]
        CollectorProviderLogoForMobile = 5
    }
}
