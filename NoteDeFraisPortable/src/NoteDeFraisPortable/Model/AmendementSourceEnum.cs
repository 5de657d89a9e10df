using Bratera.Service.Common;
using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary> Source of creation of amendement</summary>
    public enum AmendementSourceEnum
    {
        #region Properties
        /// <summary> FromDranoto </summary>
        [EnumMember]
        FromDranoto = 0,

        /// <summary> FromUsers </summary>
        [EnumMember]
        FromUsers,

        /// <summary> All sources </summary>
        [EnumMember]
        All
        #endregion Properties
    }
}
