/*
 * Extends an absence with details about its owner. The constructor copies the given absence's
 * members, then copies the owner's id, names, mail and pay id when an owner is supplied. The full
 * name, mail and pay id carry export attributes with orders 2, 3 and 4.
 */
using System;
using System.Runtime.Serialization;

using NoteDeFraisPortable.Helpers;
using Bratera.Common.Taxes;
using Bratera.Service.Common;

using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
    public class ExtendedAbsence : Absence
    {
        /// <summary>
        /// This is the constructor Json.NET uses when deserializing; it leaves the owner fields
        /// null until the payload fills them.
        /// </summary>
        [JsonConstructor]
        public ExtendedAbsence() { }

        public ExtendedAbsence(Absence absence, LocContext locContext, UserAndLogin owner = null, DateTime? overrideUtcNow = null, bool? isReadOnly = null)
        {
            this.MemberwiseUpdateUsing(absence);
            // Without an owner, every owner field stays null. Because these fields do not emit
            // default values, they are then left out of the serialized payload.
            if (owner != null)
            {
                OwnerId = owner.Id;
                OwnerFirstName = ((UpdateSettingsInputWithoutConfiguration)owner).FirstName;
                OwnerLastName = ((UpdateSettingsInputWithoutConfiguration)owner).LastName;
                OwnerFullName = owner.FullName;
                OwnerMail = owner.Mail;
                OwnerPayId = owner.PayId;
            }
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? OwnerId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OwnerFirstName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OwnerLastName { get; set; }

        [ExportableProperty("GenExport.Absence.OwnerFullName", 2)]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OwnerFullName { get; set; }

        [ExportableProperty("GenExport.Absence.Mail", 3)]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OwnerMail { get; set; }

        [ExportableProperty("GenExport.Absence.PayId", 4)]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string OwnerPayId { get; set; }
    }
}
