/*
 * Serializable description of an accounting model, made of its identifier, creation date, name and
 * description. It is exposed through IWithId, IPersistentObject and IAccountingModelPublicAPI.
 */
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(
        Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
        public class AccountingModelResponse : IWithId, IPersistentObject, IAccountingModelPublicAPI
    {
        /// <summary>
        /// The empty constructor lets Json.NET create an instance and then set the properties one
        /// by one.
        /// </summary>
        public AccountingModelResponse() { }

        public AccountingModelResponse(Guid id, DateTime creationDate, string name, string description)
        {
            this.Id = id;
            this.CreationDate = creationDate;
            this.Name = name;
            this.Description = description;
        }

        [DataMember]
        [Description("Unique identifier of the accounting model.")]
        public Guid Id { get; set; }

        /// <summary>
        /// Only CreationDate gets an explicit Json.NET converter, IsoDateTimeConverterFixedFormat,
        /// so its JSON text follows the fixed ISO 8601 form shown in its description. The other
        /// members use default serialization.
        /// </summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty]
        [Newtonsoft.Json.JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Creation date of the accounting model. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime CreationDate { get; set; }

        [DataMember]
        [Description("Name of the accounting model.")]
        public string Name { get; set; }

        [DataMember]
        [Description("Description of the accounting model.")]
        public string Description { get; set; }
    }
}
