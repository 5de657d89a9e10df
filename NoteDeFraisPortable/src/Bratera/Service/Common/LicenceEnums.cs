using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// An enum wich list all that the commercial licence can have
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum LicenceState
    {
        /// <summary>
        /// The commercial licence offer is active
        /// </summary>
        [EnumMember]
        Active,

        /// <summary>
        /// The commercial licence offer is inactive
        /// </summary>
        [EnumMember]
        Inactive,

        /// <summary>
        /// The commercial licence is suspended
        /// </summary>
        [EnumMember]
        Suspended,

        /// <summary>
        /// The commercial licence has been deleted
        /// </summary>
        [EnumMember]
        Deleted
    }

    /// <summary>
    /// Each operation moves a licence into one LicenceState value. This enum carries no
    /// DataContract attribute, so the EnumMember attributes here are not used by a DataContract
    /// serializer.
    /// </summary>
    public enum LicenceOperation
    {
        /// <summary>
        /// Change the state of a commercial offer licence to active
        /// </summary>
        [EnumMember]
        Activate,

        /// <summary>
        /// Change the state of a commercial offer licence to inactive
        /// </summary>
        [EnumMember]
        Deactivate,

        /// <summary>
        /// Change the state of a commercial offer licence to suspended
        /// </summary>
        [EnumMember]
        Suspend,

        /// <summary>
        /// Mark as deleted the commercial offer licence
        /// </summary>
        [EnumMember]
        Delete
    }
}
