using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A synchronised model object whose subclasses tell from their own state whether it may still
    /// be edited.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public abstract class ABindableWithSyncStateAndReadOnly : ABindableWithSyncState, IWithReadOnly
    {
        public abstract bool IsReadOnly { get; }

        /// <summary>
        /// Some of the element's attached files are still to be sent (set by the forms after a sync).
        /// </summary>
        [Ignore]
        public bool AttachmentsNeedUploading { get; set; }
    }
}
