/*
 * Visibility options, each with a Description attribute whose text reflection-based code can read
 * as a display label.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum IntercomVisibilityOptions
    {
        [EnumMember]
        [Description ("Active For All Users")]
        ActiveForAll,
        [EnumMember]
        [Description ("Active For Admins")]
        ActiveOnlyForAdmin,
        [EnumMember]
        [Description ("Hidden For All Users")]
        HiddenForAll
    }
}
