using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Blob
{
    /// <summary>
    /// Enum is used to indicate visibility of the blob
    /// Regarding to the type of the blob the mobile applications will ask for permissions
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum BlobVisibility
    {
        /// <summary>
        /// We need to ask for the permission to save the file
        /// on the device
        /// </summary>
        [EnumMember]
        Public = 0,

        /// <summary>
        /// We need to ask for the permission to save the file
        /// on the device
        /// </summary>
        [EnumMember]
        Shared = 1,

        /// <summary>
        /// The file can be saved only in the app sandbox
        /// </summary>
        [EnumMember]
        Private = 2
    }
}
