/*
 * Data-contract codes for where a photo came from, fixed by hand from 0 to 9. NoPhoto is 0, so an
 * unset value means no photo.
 */
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum PhotoSource
    {
        [EnumMember]
        NoPhoto = 0,

        [EnumMember]
        BrateraWeb = 1,

        [EnumMember]
        BrateraMobile = 2,

        [EnumMember]
        Gallery = 3,

        [EnumMember]
        ExternalApp = 4,

        [EnumMember]
        Email = 5,

        [EnumMember]
        API = 6,

        [EnumMember]
        BrateraWebFromScanner = 7,

        [EnumMember]
        ImportTravel = 8,

        [EnumMember]
        EmailReconciliation = 9,
    }
}
