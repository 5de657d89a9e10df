/*
 * Marks a record's synchronization state with stored DataContract values. The many trailing names
 * are aliases of a few of those values.
 */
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
        /// <summary>
        /// Modified to Delivered take explicit values 5 to 8, after Hidden at 4.
        /// </summary>
        [EnumMember]
        Modified = 5,
        [EnumMember]
        None = 6,
        [EnumMember]
        SentLocalChanges = 7,
        [EnumMember]
        Delivered = 8,
        /// <summary>
        /// Every alias from Add to NotSynchronized, along with ToSend and ToPublish, equals 0, so
        /// each compares equal to AddLocal.
        /// </summary>
        Add = AddLocal,
        Create = AddLocal,
        New = AddLocal,
        ToBeAdded = AddLocal,
        InLocalOnly = AddLocal,
        NotSynchronized = AddLocal,
        Delete = DeleteLocal,
        Deleted = DeleteLocal,
        ToDelete = DeleteLocal,
        ToBeDeleted = DeleteLocal,
        Synchronized = Sync,
        IdenticalWithMobile = Sync,
        AllDone = Sync,
        ToSend = AddLocal,
        ToPublish = AddLocal,
        /// <summary>
        /// NotSynced equals Modified, 5, not AddLocal.
        /// </summary>
        NotSynced = Modified,
    }
}
