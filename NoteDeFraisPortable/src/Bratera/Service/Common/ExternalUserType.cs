using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace Bratera.Service.Common
{
    /// <summary>
    /// Where an external user comes from; None means not external.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ExternalUserType
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// It is a backend user
        /// </summary>
        [EnumMember]
        FromBackend = 1,

        /// <summary>
        /// It is a partner user
        /// </summary>
        [EnumMember]
        FromPartner = 2,
        [EnumMember]
        ExternalAdministrator = 3,
        Backend = FromBackend,
        Partner = FromPartner,
        ExternalAccountant = FromPartner,
        Finance = FromPartner,
    }
}
