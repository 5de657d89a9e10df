using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Source of data.
    /// In the future, new sources should be added for services
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum SourceDataEnum
    {
        /// <summary>
        /// Data is from application level
        /// Should remain in first position to keep default
        /// </summary>
        [EnumMember]
        Application = 0,

        /// <summary>
        /// Data is from user level
        /// </summary>
        [EnumMember]
        User = 1
    }
}
