/*
 * Carries requests to move missions to another workflow state. UpdateMissionStateInput targets one
 * mission with an operation, optional invoice ids to reject, an accounting period and a message.
 * It exposes the mission id through GetWfElementId, so generic workflow code can address it as a
 * workflow element. UpdateMissionStateInputWithUser applies one operation to a list of missions
 * that belong to one owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateMissionStateInput : IUpdateWfElementStateInput, IUpdateMissionStateInput
    {
        [DataMember]
        public Guid MissionId { get; set; }
        [DataMember]
        public OperationType Operation { get; set; }
        [DataMember(IsRequired = false)]
        public List<Guid> InvoiceIdsToReject { get; set; }
        [DataMember(IsRequired = false)]
        public string AccountingPeriod { get; set; }
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Newtonsoft.Json uses this empty constructor when deserializing and then sets the
        /// properties, instead of binding the arguments of the constructor below.
        /// </summary>
        [JsonConstructor]
        public UpdateMissionStateInput()
        {
        }

        /// <summary>
        /// The optional arguments default to null, so a plain state change needs only the mission
        /// id and the operation.
        /// </summary>
        public UpdateMissionStateInput(Guid missionId, OperationType operation, List<Guid> invoiceIdsToReject = null, string accountingPeriod = null, string message = null)
        {
            MissionId = missionId;
            Operation = operation;
            InvoiceIdsToReject = invoiceIdsToReject;
            AccountingPeriod = accountingPeriod;
            Message = message;
        }

        /// <summary>
        /// Both implemented interfaces reach the element through this id, which here is always
        /// MissionId.
        /// </summary>
        public Guid GetWfElementId()
        {
            return MissionId;
        }
    }

    public class UpdateMissionStateInputWithUser
    {
        public Guid OwnerId { get; set; }

        public List<Guid> MissionsIds { get; set; }

        [DataMember]
        public OperationType Operation { get; set; }

        [DataMember(IsRequired = false)]
        public string AccountingPeriod { get; set; }

        [DataMember]
        public string Message { get; set; } = null;

        public UpdateMissionStateInputWithUser()
        {
        }

        public UpdateMissionStateInputWithUser(Guid ownerId, List<Guid> missionsIds, OperationType operation, string accountingPeriod = null, string message = null)
        {
            OwnerId = ownerId;
            MissionsIds = missionsIds;
            Operation = operation;
            AccountingPeriod = accountingPeriod;
            Message = message;
        }
    }
}
