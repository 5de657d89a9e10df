/*
 * Records a link from one typed element to another, with an optional deducted amount and a sync
 * state. Each new link gets a fresh Id. LinkedElementsHistory adds a start and end time and
 * LastChangedBy to the same link data.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    public class LinkedElements : IWithId, IPersistentObject, IWithLastChangedBy
    {
        public LinkedElements()
        {
            Id = Guid.NewGuid();
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid Element_Id { get; set; }

        [DataMember]
        public Guid LinkedElement_Id { get; set; }

        [DataMember]
        public ElementType ElementType { get; set; }

        [DataMember]
        public ElementType LinkedElementType { get; set; }

        /// <summary>
        /// Nullable, so a link can exist with no deducted amount recorded.
        /// </summary>
        [DataMember]
        public decimal? DeductedValueFromElement { get; set; }

        [DataMember]
        public SyncState SyncState { get; set; }
    }

    public class LinkedElementsHistory : LinkedElements,
         IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string LastChangedBy { get; set; }
    }
}
