/*
 * Result of add operations: the base code and message, plus the optional identifier of the created
 * entity.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Base Result class for all API methods which add objects
    /// </summary>
    public class AddEntityResult : BaseResult
    {
        [JsonConstructor]
        public AddEntityResult() { }

        public AddEntityResult(ResultCodeEnum code, string message, Guid? id = null) : base(code, message)
        {
            this.Id = id;
        }

        /// <summary>
        /// When Id is null, EmitDefaultValue = false leaves it out of the data-contract output.
        /// </summary>
        [Description("Unique identifier of the added entity.")]
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? Id { get; set; }
    }
}
