/*
 * Data-contract vehicle owned by one user, identified by a required, non-nullable User_Id.
 */
using System.Runtime.Serialization;


namespace NoteDeFraisPortable.Model.Service
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PersonalVehicle : Vehicle, IWithUserId
    {
        [DataMember]
        public System.Guid User_Id { get; set; }


    }
}
