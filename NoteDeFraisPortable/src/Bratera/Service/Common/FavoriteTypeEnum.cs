using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Request for distinct favorites
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [Flags]
    public enum FavoriteTypeEnum
    {
        /// <summary>
        /// Undefined type
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Address is used in a public location
        /// </summary>
        [EnumMember]
        PublicPlace = 1,

        /// <summary>
        /// Address is used at home
        /// </summary>
        [EnumMember]
        Home = 2,

        /// <summary>
        /// Address is used at an office of the user
        /// </summary>
        [EnumMember]
        Office = 4,
    }
}
