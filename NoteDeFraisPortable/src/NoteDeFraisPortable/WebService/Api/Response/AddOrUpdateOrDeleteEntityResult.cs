/*
 * Carries the outcome of an add, update or delete request: a result code and message handled by
 * the base class, plus optional identifiers of the affected entity. Each constructor sets only the
 * identifiers it receives, so the others stay null.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Bratera.Service;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    public class AddOrUpdateOrDeleteEntityResult : BaseResult
    {
        /// <summary>
        /// Json.NET uses this empty constructor when deserializing, then fills the identifiers
        /// through their setters.
        /// </summary>
        [JsonConstructor]
        public AddOrUpdateOrDeleteEntityResult()
        {

        }

        public AddOrUpdateOrDeleteEntityResult(ResultCodeEnum resultCode, string message)
            : base(resultCode, message)
        {

        }

        public AddOrUpdateOrDeleteEntityResult(ResultCodeEnum resultCode, string message, string id)
            : base(resultCode, message)
        {
            Id = id;
        }

        public AddOrUpdateOrDeleteEntityResult(ResultCodeEnum resultCode, string message, string id, string externalId)
            : base(resultCode, message)
        {
            Id = id;
            ExternalId = externalId;
        }        


        /// <summary>
        /// With EmitDefaultValue false, the serializer omits Id when it is null.
        /// </summary>
        [Description("Unique identifier of the updated entity.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string Id { get; set; }

        [Description("The External identifier of the updated entity.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public string ExternalId { get; set; }
    }
}
