/*
 * A serializable, persisted record that links a vehicle to an optional user over an optional start
 * and end date, with an active flag.
 */
using System;
using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Assigns a vehicle to a user over a period.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VehicleAssignment : ABindableWithSyncState, IWithId, IPersistentObject
    {
        [Column(nameof(Vehicle_Id))]
        [DataMember]
        public Guid Vehicle_Id { get; set; }

        /// <summary>
        /// EmitDefaultValue is false, so a null user, like a null start or end date, is left out of
        /// the serialized data.
        /// </summary>
        [Column(nameof(User_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? User_Id { get; set; }

        [Column(nameof(StartDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? StartDate { get; set; }

        [Column(nameof(EndDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? EndDate { get; set; }

        [Column(nameof(IsActive))]
        [DataMember]
        public bool IsActive { get; set; }
    }
}
