/*
 * Describes a physical card linked by BrateraCardId, with address fields, a status, comments and a
 * PIN-ready flag. The computed properties derive active, suspended and PIN visibility from Status.
 */
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class PhysicalCard : IWithId, IPersistentObject, IWithNullableCreationDate
    {
        public PhysicalCard()
        {
            // Each new instance starts with the current UTC time as CreationDate, which a later
            // assignment can overwrite.
            this.CreationDate = DateTime.UtcNow;
        }

        public Guid Id { get; set; }
        public Guid BrateraCardId { get; set; }
        public DateTime? CreationDate { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string CountryCode { get; set; }
        public string ZipCode { get; set; }
        public PhysicalCardStatus Status { get; set; }
        public string Comments { get; set; }
        [NotPersisted]
        public string Identifier { get; set; }
        public bool IsPinReady { get; set; }

        public bool IsActive
        {
            get
            {
                return Status == PhysicalCardStatus.Activated;
            }
        }
        public bool IsSuspended
        {
            get
            {
                return Status == PhysicalCardStatus.Suspended;
            }
        }
        
        /// <summary>
        /// Whether the user can see the PIN number or not
        /// </summary>
        public bool CanShowPinCode
        {
            get
            {
                // A card waiting for activation shows its PIN only once IsPinReady is true. An
                // activated card shows it regardless of IsPinReady, and suspended or canceled
                // cards never show it.
                return (IsPinReady && Status == PhysicalCardStatus.ToActivate) || Status == PhysicalCardStatus.Activated;
            }
        }
    }
}
