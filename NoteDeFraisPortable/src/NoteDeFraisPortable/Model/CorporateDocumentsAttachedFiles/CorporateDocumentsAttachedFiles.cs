/*
 * Tracks how many files are attached to an element identified by Id. It exposes that count and
 * that id through the attachment interface methods.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model.Service;

namespace NoteDeFraisPortable.Model.CorporateDocumentsAttachedFiles
{
    public class CorporateDocumentsAttachedFiles : IWithId, IPersistentObject, IWithAttachedFiles
    {
        [DataMember]
        public int AttachedFilesCount { get; set; }

        [DataMember]
        public Guid Id { get; set; }
        
        public int? GetAttachedFilesCount()
        {
            return AttachedFilesCount;
        }

        public Guid GetElementIdForAttachementEvent()
        {
            return Id;
        }

        public void SetAttachedFilesCount(int? attachedFilesCount)
        {
            // A null count is stored as 0, so GetAttachedFilesCount never returns null even though
            // its return type allows it.
            AttachedFilesCount = attachedFilesCount ?? 0;
        }
    }
}
