/*
 * Request to apply a workflow operation to a card identified by Id, with an optional message.
 * GetWfElementId exposes that Id to IUpdateWfElementStateInput consumers.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Card
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateCardStateInput : IUpdateWfElementStateInput
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public OperationType Operation { get; set; }

        public UpdateCardStateInput()
        {
        }

        public UpdateCardStateInput(Guid id, OperationType operation, string message = null)
        {
            Id = id;
            Operation = operation;
            Message = message;
        }

        /// <summary>
        /// Returns Id unchanged, so reassigning Id changes what this method reports.
        /// </summary>
        public Guid GetWfElementId()
            => Id;
    }
}
