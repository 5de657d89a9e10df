using System.Runtime.Serialization;

// This namespace cannot be removed! It will break our mobile applications.
namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Gender used for situation
    /// </summary>
    [DataContract(Namespace = Bratera.Service.Common.Constants.DataContract.Namespace)]
    public enum PersonGender
    {
        /// <summary>
        /// Numbers are shared with the server.
        /// </summary>
        [EnumMember]
        Male = 0,

        [EnumMember]
        Female = 1
    }
}
