using System;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Assigns a tag to a tracked element (invoice, category, user ...).
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public partial class TagAssignment : ABindableWithSyncState, IWithId, IPersistentObject
    {
        [Column(nameof(Tags_Id))]
        [DataMember]
        public Guid Tags_Id { get; set; }

        [Column("Element_Id")]
        [DataMember]
        public Guid? TrackedId { get; set; }

        [Column(nameof(IsActive))]
        [DataMember(IsRequired = false)]
        public bool IsActive { get; set; } = true;

        [Column(nameof(IsExtraField))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? IsExtraField { get; set; }

        /// <summary>
        /// The assigned tag (same as Tags_Id).
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public Guid Tag_Id => Tags_Id;

        /// <summary>
        /// The tracked element, Guid.Empty when none.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public Guid Element_Id => TrackedId ?? Guid.Empty;
    }
}
