using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Helpers;
using Bratera.Service.Common;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// A vehicle used for mileage expenses: its kind, fiscal power, distances driven and workflow state.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Vehicle : ABindableWithSyncStateAndReadOnly, IWithId, IPersistentObject, IWithCompanyId, IWithCustomFields, IWithName
    {
        [Column(nameof(Company_Id))]
        [DataMember]
        public Guid Company_Id { get; set; }

        [Column(nameof(Name))]
        [DataMember]
        public string Name { get; set; }

        [Column(nameof(ExternalId))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExternalId { get; set; }

        /// <summary>
        /// A new vehicle is active: the user creates it to use it.
        /// </summary>
        [Column(nameof(IsActive))]
        [DataMember]
        public bool IsActive { get; set; } = true;

        [Column(nameof(DateCreation))]
        [DataMember]
        public DateTime DateCreation { get; set; }

        /// <summary>
        /// A new vehicle is a car, the first of the types offered (0 is no type).
        /// </summary>
        [Column(nameof(VehicleType))]
        [DataMember]
        public VehicleType VehicleType { get; set; } = VehicleType.Car;

        [Column(nameof(InternalVehicleType))]
        [DataMember]
        public InternalVehicleType InternalVehicleType { get; set; }

        [Column(nameof(AdministrativePower))]
        [DataMember]
        public int AdministrativePower { get; set; }

        [Column(nameof(IsElectricCar))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? IsElectricCar { get; set; }

        [Column(nameof(CreationYearKm))]
        [DataMember]
        public decimal CreationYearKm { get; set; }

        [Column(nameof(CreationYearMiles))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? CreationYearMiles { get; set; }

        [Column(nameof(LastYearDistanceKm))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public decimal? LastYearDistanceKm { get; set; }

        [Column(nameof(LastUpdatedYear))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? LastUpdatedYear { get; set; }

        [Column(nameof(Currency))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Currency { get; set; }

        [Column(nameof(State))]
        [DataMember]
        public VehicleState State { get; set; }

        [Column(nameof(CurrentValidator_Id))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? CurrentValidator_Id { get; set; }

        [Column(nameof(LastValidatorReminderDate))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? LastValidatorReminderDate { get; set; }

        [Column(nameof(Comments))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Comments { get; set; }

        [Column(nameof(AttachedFilesCount))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? AttachedFilesCount { get; set; }

        [Column(nameof(CustomFieldsStr))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string CustomFieldsStr { get; set; }

        /// <summary>
        /// A plain vehicle is editable; an ExtendedVehicle answers with its own IsReadOnly.
        /// </summary>
        [Ignore]
        public override bool IsReadOnly => GetIsReadOnly();

        protected virtual bool GetIsReadOnly() => false;

        /// <summary>
        /// A vehicle belongs to no project.
        /// </summary>
        public Guid? GetProjectId() => null;

        /// <summary>
        /// A lone choice is picked for the user, unless the vehicle can no longer be edited.
        /// </summary>
        public bool CanAutoSetPickerValue(bool isNewItem, IEnumerable<IWithId> items)
        {
            return (isNewItem || !IsReadOnly) && items != null && items.Count() == 1;
        }

        public DateTime? GetStartDate() => DateCreation;

        public DateTime? GetEndDate() => null;

        public bool IsProfessionalVehicle() => InternalVehicleType == InternalVehicleType.Professional;

        /// <summary>
        /// A professional vehicle is reimbursed only when the company reimburses mileages with them.
        /// </summary>
        public bool IsReimbursableVehicle(Dictionary<string, string> companySettings)
        {
            return !IsProfessionalVehicle() || SettingsHelpers.HasReimburseMileagesWithProVehicles(companySettings);
        }

        /// <summary>
        /// Returns the argument itself when it is exactly a Vehicle; otherwise copies its Vehicle
        /// members into a new Vehicle.
        /// </summary>
        public static Vehicle GetVehicleAsExactType(Vehicle vehicle)
        {
            if (vehicle == null || vehicle.GetType() == typeof(Vehicle))
                return vehicle;

            var exactVehicle = new Vehicle();
            exactVehicle.MemberwiseUpdateUsing(vehicle);
            return exactVehicle;
        }
    }
}
