/*
 * Response for add-or-update calls, carrying the result code and user message with the entity's
 * Guid and external identifier. Four constructors cover each combination of those two keys.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    public class AddOrUpdateEntityResponse : BaseResponse, IWithId, IPersistentObject
    {
        [JsonConstructor]
        public AddOrUpdateEntityResponse() { }

        /// <summary>
        /// These constructors set ResultCode and UserMessage directly instead of chaining to a base
        /// constructor, so the base's parameterless constructor runs first.
        /// </summary>
        public AddOrUpdateEntityResponse(ResultCodeEnum resultCode, string message)
        {
            this.ResultCode = resultCode;
            this.UserMessage = message;
        }

        public AddOrUpdateEntityResponse(ResultCodeEnum resultCode, string message, string externalId)
        {
            this.ResultCode = resultCode;
            this.UserMessage = message;
            this.ExternalId = externalId;
        }

        public AddOrUpdateEntityResponse(ResultCodeEnum resultCode, string message, string externalId, Guid id)
        {
            this.ResultCode = resultCode;
            this.UserMessage = message;
            this.ExternalId = externalId;
            this.Id = id;
        }

        public AddOrUpdateEntityResponse(ResultCodeEnum resultCode, string message, Guid id)
        {
            this.ResultCode = resultCode;
            this.UserMessage = message;
            this.Id = id;
        }

        /// <summary>
        /// Id is a non-nullable Guid, so an unset Id is Guid.Empty. EmitDefaultValue = false then
        /// omits it from output, just as it omits a null ExternalId.
        /// </summary>
        [Description("Unique identifier of the updated entity.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid Id { get; set; }

        [Description("The external identifier of the entity.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string ExternalId { get; set; }
    }
}
