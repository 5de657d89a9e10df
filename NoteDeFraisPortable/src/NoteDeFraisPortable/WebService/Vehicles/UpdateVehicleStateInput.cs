/*
 * Request that asks for a workflow operation on a vehicle, with an optional message. It exposes
 * its Id through the IUpdateWfElementStateInput contract so that generic workflow code can find
 * the target.
 */
using System;
using Bratera.Service;
using NoteDeFraisPortable.Model;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Vehicles
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateVehicleStateInput : IUpdateWfElementStateInput
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String Message { get; set; }

        [DataMember]
        public OperationType Operation { get; set; }

        public UpdateVehicleStateInput()
        {
        }

        /// <summary>
        /// The message is optional and stays null when omitted.
        /// </summary>
        public UpdateVehicleStateInput(Guid id, OperationType operation, string message = null)
        {
            Id = id;
            Operation = operation;
            Message = message;
        }

        /// <summary>
        /// Returns the vehicle Id unchanged; the interface method and the property are always the
        /// same value.
        /// </summary>
        public Guid GetWfElementId()
        {
            return Id;
        }
    }
}
