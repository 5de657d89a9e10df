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
        Hidden,
        [EnumMember]
        Modified = 5,
        [EnumMember]
        None = 6,
        [EnumMember]
        SentLocalChanges = 7,
        [EnumMember]
        Delivered = 8,
        [EnumMember]
        ExportSucceeded = 9,
        [EnumMember]
        Add = AddLocal,
        [EnumMember]
        Create = AddLocal,
        [EnumMember]
        New = AddLocal,
        [EnumMember]
        ToBeAdded = AddLocal,
        [EnumMember]
        InLocalOnly = AddLocal,
        [EnumMember]
        NotSynchronized = AddLocal,
        [EnumMember]
        Delete = DeleteLocal,
        [EnumMember]
        Deleted = DeleteLocal,
        [EnumMember]
        ToDelete = DeleteLocal,
        [EnumMember]
        ToBeDeleted = DeleteLocal,
        [EnumMember]
        Synchronized = Sync,
        [EnumMember]
        IdenticalWithMobile = Sync,
        [EnumMember]
        AllDone = Sync,
        [EnumMember]
        ToSend = Modified,
        [EnumMember]
        ToPublish = Modified,
        [EnumMember]
        NotSynced = Modified,
    }
}
