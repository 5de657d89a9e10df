/*
 * Request body pairing a manager with an employee, both given as Guids.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AssignManagerInput
    {
        public AssignManagerInput()
        {
        }

        /// <summary>
        /// Takes the manager first and the employee second. Both are Guid, so swapped arguments
        /// still compile and silently reverse the assignment.
        /// </summary>
        public AssignManagerInput(Guid managerId, Guid employeeId)
        {
            ManagerId = managerId;
            EmployeeId = employeeId;
        }

        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public Guid ManagerId { get; set; }

    }
}
