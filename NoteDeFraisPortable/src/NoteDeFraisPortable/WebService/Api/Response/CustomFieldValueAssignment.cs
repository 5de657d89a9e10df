using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService.Api.Interfaces;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    /// <summary>
    /// Assignment of a user to a custom field value. With [DataContract], only [DataMember]
    /// properties serialize, under the data contract namespace shared with the other responses.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class
        CustomFieldValueAssignment : IUserProjectPublicAPI
    {
        /// <summary>
        ///     Identifier of the assignment.
        /// </summary>
        [DataMember] [Description("Identifier of the assignment.")]
        public string Id { get; set; }

        /// <summary>
        ///     Unique identifier of the user.
        /// </summary>
        [DataMember] [Description("Unique identifier of the user.")]
        public Guid User_Id { get; set; }

        /// <summary>
        ///     Unique identifier of the custom field value.
        /// </summary>
        [DataMember] [Description("Unique identifier of the custom field value.")]
        public Guid CustomFieldValueId { get; set; }

        /// <summary>
        ///     Additional information about the assignment.
        /// </summary>
        [DataMember] [Description("Additional information about the assignment.")]
        public string ExtraData { get; set; }

        /// <summary>
        ///     Specifies if the assignment is billable to client.
        /// </summary>
        [DataMember] [Description("Specifies if the assignment is billable to client.")]
        public bool HasBillable { get; set; }

        /// <summary>
        ///     Start date of the assignment. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("Start date of the assignment. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        ///     End date of the assignment. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z
        /// </summary>
        [DataMember]
        [JsonProperty]
        [JsonConverter(typeof(IsoDateTimeConverterFixedFormat))]
        [Description("End date of the assignment. Respects the standard ISO 8601 date format. e.g: 2018-06-04T08:30:15.023Z")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        ///     Specifies if the assignment is active or not.
        /// </summary>
        [DataMember] [Description("Specifies if the assignment is active or not.")]
        public bool IsActive { get; set; }

        /// <summary>
        ///     Mileage configuration of the assignment.
        /// </summary>
        [DataMember] [Description("Mileage configuration of the assignment.")]
        public string MileageConfigurationsStr { get; set; }

        /// <summary>
        ///     Address of the assignment.
        /// </summary>
        [DataMember]
        [Description("Address of the assignment.")]
        public string Address { get; set; }
        /// <summary>
        ///     Zip code of the assignment.
        /// </summary>
        [DataMember] [Description("Zip code of the assignment.")]
        public string ZipCode { get; set; }

        /// <summary>
        ///     City of the assignment.
        /// </summary>
        [DataMember] [Description("City of the assignment.")]
        public string City { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers. Every property keeps its default: IsActive
        /// and HasBillable are false, and both dates are null.
        /// </summary>
        public CustomFieldValueAssignment()
        {
        }

        /// <summary>
        /// Parameter order differs from property order. zipCode, city and address are adjacent
        /// strings, as are mileageConfiguration and extraData, so a swapped argument still
        /// compiles.
        /// </summary>
        public CustomFieldValueAssignment(string externalId, Guid user_Id, Guid customFieldValueId,
            DateTime? startDate, DateTime? endDate, bool hasBillable, string zipCode, string city, string address, bool isActive, string mileageConfiguration, string extraData)
        {
            // The external identifier is kept as a string in Id, while User_Id and
            // CustomFieldValueId are Guids.
            Id = externalId;
            User_Id = user_Id;
            CustomFieldValueId = customFieldValueId;
            HasBillable = hasBillable;
            // Null dates stay null, and nothing checks that StartDate precedes EndDate.
            StartDate = startDate;
            EndDate = endDate;
            // The mileage configuration is kept as the raw string, not parsed.
            MileageConfigurationsStr = mileageConfiguration;
            City = city;
            Address = address;
            IsActive = isActive;
            ExtraData = extraData;
            ZipCode = zipCode;
        }
    }
}
