/*
 * Carries an element id together with the dates it was submitted to and validated by a manager.
 * Both dates are nullable in the contract, so a deserialized or empty-built instance may lack
 * them, while the three-argument constructor sets both.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]

    public class MissionManagerValidationDetails
    {
        public MissionManagerValidationDetails() { }

        public MissionManagerValidationDetails(Guid element_Id, DateTime managerSubmittionDate, DateTime managerValidationDate)
        {
            Element_Id = element_Id;
            ManagerSubmittionDate = managerSubmittionDate;
            ManagerValidationDate = managerValidationDate;
        }

        [DataMember]
        public Guid Element_Id { get; set; }

        [DataMember]
        public DateTime? ManagerSubmittionDate { get; set; }

        [DataMember]
        public DateTime? ManagerValidationDate { get; set; }
    }
}
