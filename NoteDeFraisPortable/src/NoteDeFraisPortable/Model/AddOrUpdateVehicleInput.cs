/*
 * Carries the data to add or update a vehicle, its assignments and its tag changes as a
 * serializable contract. The constructor copies each argument onto a property. Setting Vehicle_Id
 * also sets Id, which is excluded from serialization, so on the receiving side Id is filled from
 * the serialized Vehicle_Id. Optional arguments default to null, except SyncState, which starts as
 * ToBeAdded.
 */
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateVehicleInput : IWithTagsAssignments
    {
        public AddOrUpdateVehicleInput() : base()
        {
        }
        /// <summary>
        /// Many arguments are positional and share types (several decimals and Guids), so call
        /// sites must match this order exactly. creationYearKm is required, while the miles and
        /// last-year distance are nullable.
        /// </summary>
        public AddOrUpdateVehicleInput(List<VehicleAssignment> vehicleAssignmentsList, Guid company_Id, string name, bool isActive, DateTime dateCreation, decimal creationYearKm, decimal? creationYearMiles, decimal? lastYearDistanceKm, VehicleType vehicleType, InternalVehicleType internalVehicleType, string externalId, int administrativePower, AssignTagsInput assignTagsInput = null, Guid? vehicle_Id = null,  Guid? user_Id = null, CreationType? creationType = null, int? lastUpdatedYear = null, DateTime? startDate = null, DateTime? endDate = null, SyncState syncState = SyncState.ToBeAdded, bool? isElectricCar = null)
            :base()
        {
            VehicleAssignmentsList = vehicleAssignmentsList;
            AssignTagsInput = assignTagsInput;
            Company_Id = company_Id;
            Name = name;
            SyncState = syncState;
            DateCreation = dateCreation;
            this.CreationType = creationType;
            this.LastUpdatedYear = lastUpdatedYear;
            this.CreationYearKm = creationYearKm;
            this.CreationYearMiles = creationYearMiles;
            this.LastYearDistanceKm = lastYearDistanceKm;
            this.IsActive = isActive;
            this.VehicleType = vehicleType;
            this.InternalVehicleType = internalVehicleType;
            this.ExternalId = externalId;
            this.AdministrativePower = administrativePower;
            User_Id = user_Id;
            // A vehicle_Id is written only when one is given; otherwise Vehicle_Id and Id keep
            // Guid.Empty, the default for a new instance.
            if(vehicle_Id.HasValue)
            {
                Vehicle_Id = vehicle_Id.Value;
            }
            StartDate = startDate;
            EndDate = endDate;
            IsElectricCar = isElectricCar;
        }

        #region Properties
        [DataMember]
        public System.Collections.Generic.List<VehicleAssignment> VehicleAssignmentsList { get; set; }

        /// <summary>
        /// Backing field for Vehicle_Id; it is read only through that property.
        /// </summary>
        private Guid vehicleId;

        [DataMember]
        public Guid Vehicle_Id
        {
            get
            {
                return vehicleId;
            }
            // Keeps Id equal to Vehicle_Id on every set, including when a deserializer calls this
            // setter, because Id itself is not serialized.
            set
            {
                vehicleId = value;
                Id = vehicleId;
            }
        }              
        
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public System.DateTime DateCreation { get; set; }

        [DataMember]
        public VehicleType VehicleType { get; set; }

        [DataMember]
        public InternalVehicleType InternalVehicleType { get; set; }

        /// <summary>
        /// ID du véhicule lors d'un export
        /// </summary>
        [DataMember]
        public string ExternalId { get; set; }

        /// <summary>
        /// Puissance fiscale du véhicule
        /// </summary>
        [DataMember]
        public int AdministrativePower { get; set; }

        [DataMember]
        public CreationType? CreationType { get; set; }

        [DataMember]
        public int? LastUpdatedYear { get; set; }

        /// <summary>
        /// This is non-nullable, so it reads 0 when a payload omits it, unlike the nullable miles
        /// and last-year distance.
        /// </summary>
        [DataMember]
        public decimal CreationYearKm { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public decimal? CreationYearMiles { get; set; }

        [DataMember]
        public decimal? LastYearDistanceKm { get; set; }
        #endregion

        #region IWithSyncState
        [DataMember]
        public SyncState SyncState
        {
            get; set;
        }
        #endregion

        [DataMember]
        public Guid? Company_Id { get; set; }

        [DataMember]
        public Guid? User_Id { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }
       
        /// <summary>
        /// The constructor does not set this, so it stays null unless it is assigned directly or
        /// deserialized.
        /// </summary>
        [DataMember]
        public string CustomFieldsStr { get; set; }
        
        [DataMember]
        public AssignTagsInput AssignTagsInput { get; set; }
        
        /// <summary>
        /// Excluded from serialization; its value comes from Vehicle_Id's setter or from a direct
        /// assignment.
        /// </summary>
        [IgnoreDataMember]
        public Guid Id { get; set; }

        [DataMember]
        public bool? IsElectricCar { get; set; }
    }
}
