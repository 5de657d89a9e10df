using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Values are AddLocal 0, DeleteLocal 1, Sync 3 and Hidden 4; 2 is unused.
    /// </summary>
    [DataContract( Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData" )]
    public enum SyncState
    {
        [EnumMember]
        AddLocal,

        [EnumMember]
        DeleteLocal,

        [EnumMember]
        Sync = 3,

        [EnumMember]
        Hidden
    }
}
