using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Mileages
{
    /// <summary>
    /// Indicates where the Mileage config has been found
    /// </summary>
    public enum MileageConfigSourceEnum
    {
        /// <summary>
        /// Not used when we un serialize, it's purely for us to give an indication that it has not changed
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// Values are implicit after None = 0. None is the default, meaning no source.
        /// </summary>
        [EnumMember]
        FromCustomField,
        [EnumMember]
        FromProject,
        [EnumMember]
        FromIkRates,
        [EnumMember]
        FromUser,
        [EnumMember]
        FromCompany,
        [EnumMember]
        GroupConfiguration,
        [EnumMember]
        FixedRate,
        NoConfigSource = None,
        CustomFieldMileageConfiguration = FromCustomField,
        ProjectConfiguration = FromProject,
        UserConfiguration = FromUser,
        UserAccount = FromUser,
        IKRates = FromIkRates,
    }
}
