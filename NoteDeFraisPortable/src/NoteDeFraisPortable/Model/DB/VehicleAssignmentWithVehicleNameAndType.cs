/*
 * Combines a vehicle assignment with the name and type of its vehicle, so both travel in one
 * object.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model.DB
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class VehicleAssignmentWithVehicleNameAndType : VehicleAssignment
    {
        [DataMember]
        public string VehicleName { get; set; }

        [DataMember]
        public VehicleType? VehicleType { get; set; }
            
        public VehicleAssignmentWithVehicleNameAndType(VehicleAssignment vehicleAssignment, Vehicle vehicle)
        {
            // Either argument may be null: the assignment fields then keep their defaults, or
            // VehicleName and VehicleType stay null.
            if (vehicleAssignment != null)
                this.MemberwiseUpdateUsing(vehicleAssignment);

            if (vehicle != null)
            {
                this.VehicleName = vehicle.Name;
                this.VehicleType = vehicle.VehicleType;
            }
        }
    }
}
