/*
 * Models a user's absence both as a row in a local SQLite table and as a data-contract message.
 * Every stored column is also a data member. Transaction, Begin and End are neither stored nor
 * serialized. Begin and End read StartDate and EndDate, giving a null date as default(DateTime),
 * which is DateTime.MinValue. Setting either one always stores a non-null date, so reading Begin
 * cannot tell an unset start from one at MinValue.
 */
using System;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// An absence of a user over a period, optionally justified by a card transaction.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Absence : ABindableWithSyncState, IWithId, IPersistentObject
    {
        /// <summary>
        /// Column names come from nameof, so renaming a property also renames its column in the
        /// table.
        /// </summary>
        [Column(nameof(User_Id))]
        [DataMember]
        public Guid User_Id { get; set; }

        /// <summary>
        /// With EmitDefaultValue=false, a null date is left out of the serialized output instead of
        /// being written as null.
        /// </summary>
        [Column(nameof(StartDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? StartDate { get; set; }

        [Column(nameof(EndDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? EndDate { get; set; }

        [Column(nameof(ExternalId))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        [Column(nameof(Label))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Label { get; set; }

        [Column(nameof(State))]
        [DataMember]
        public AbsenceState State { get; set; }

        [Column(nameof(AbsenceType))]
        [DataMember]
        public AbsenceTypes AbsenceType { get; set; }

        [Column(nameof(Transaction_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? Transaction_Id { get; set; }

        /// <summary>
        /// Without EmitDefaultValue=false, false is still written. A missing value deserializes as
        /// false.
        /// </summary>
        [Column(nameof(IsJustified))]
        [DataMember(IsRequired = false)]
        public bool IsJustified { get; set; }

        /// <summary>
        /// Nullable, and left out of the output when null, like Currency and LocComment.
        /// </summary>
        [Column(nameof(Value))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? Value { get; set; }

        [Column(nameof(Currency))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Currency { get; set; }

        [Column(nameof(LocComment))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string LocComment { get; set; }

        /// <summary>
        /// Nullable, so null differs from an explicit false, and null is omitted from the output.
        /// </summary>
        [Column(nameof(Remove))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? Remove { get; set; }

        /// <summary>
        /// The justifying transaction, when loaded with it.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public Transaction Transaction { get; set; }

        /// <summary>
        /// Start of the absence (StartDate).
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public DateTime Begin { get => StartDate ?? default(DateTime); set => StartDate = value; }

        /// <summary>
        /// End of the absence (EndDate).
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public DateTime End { get => EndDate ?? default(DateTime); set => EndDate = value; }
    }
}
