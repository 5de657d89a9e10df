/*
 * Serialized grammatical forms for a localized key: masculine, feminine, neutral, plural and
 * foreign, numbered explicitly 0 to 4.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum LocalizedKeyGenderEnum
    {
        [EnumMember]
        Masculin = 0,
        [EnumMember]
        Feminin = 1,
        [EnumMember]
        Neutral = 2,
        [EnumMember]
        Plural = 3,
        [EnumMember]
        Foreign = 4
    }
}
