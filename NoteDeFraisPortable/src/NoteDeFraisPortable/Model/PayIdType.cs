/*
 * Pay-id slot selector whose EnumMember values "0" to "6" are written by both the data contract
 * and Newtonsoft's StringEnumConverter, so PayId3 travels as "2".
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    [JsonConverter( typeof( StringEnumConverter ) )]
    public enum PayIdType
    {
        [EnumMember( Value="0" )]
        PayId = 0,

        [EnumMember( Value = "1" )]
        PayId2,

        [EnumMember( Value = "2" )]
        PayId3,

        [EnumMember( Value = "3" )]
        PayId4,

        [EnumMember( Value = "4" )]
        PayId5,

        [EnumMember( Value = "5" )]
        PayId6,
        /// <summary>
        /// None is 6, not 0, so an unset PayIdType means PayId.
        /// </summary>
        [EnumMember( Value = "6" )]
        None,
    }
}
