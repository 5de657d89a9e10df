using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using Newtonsoft.Json;
using System.ComponentModel;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Data contract for adding, updating or deleting a company user; the contract namespace is
    /// part of the wire format, so changing it breaks existing clients of the data contract
    /// serializer.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ManageCompanyUserInput : IWithExternalId
    {
        /// <summary>
        /// Parameterless constructor kept for serializers that build the object before filling its
        /// properties.
        /// </summary>
        public ManageCompanyUserInput()
        {

        }

        /// <summary>
        /// Sets every field in one call; the user identifier passed here is exposed as ExternalId
        /// but serialised under the name UserExternalId.
        /// </summary>
        public ManageCompanyUserInput(string userExternalId, string adminExternalId, string firstName, string lastName, string mail, string language, string currency, string serialNumber, string clientCode, UserType userType, AddOrUpdateOrDeleteOperationType operationType)
        {
            // ExternalId satisfies IWithExternalId, while DataMember and JsonProperty both rename
            // it to UserExternalId on the wire, so renaming either attribute changes the contract.
            ExternalId = userExternalId;
            AdminExternalId = adminExternalId;
            FirstName = firstName;
            LastName = lastName;
            Mail = mail;
            Language = language;
            Currency = currency;
            SerialNumber = serialNumber;
            ClientCode = clientCode;
            UserType = userType;
            OperationType = operationType;
        }

        /// <summary>
        /// Unique external identifier of the user.
        /// </summary>
        [DataMember(IsRequired = false, Name = "UserExternalId")]
        [Description("Unique external identifier of the user.")]
        [JsonProperty(PropertyName = "UserExternalId")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Unique external identifier of the administrator.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("Unique external identifier of the administrator.")]
        public string AdminExternalId { get; set; }

        /// <summary>
        /// The external identifier of the company
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("The external identifier of the company")]
        public string ClientCode { get; set; }

        /// <summary>
        /// First name of the user.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("First name of the user.")]
        public string FirstName { get; set; }

        /// <summary>
        /// Last name of the user.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Last name of the user.")]
        public string LastName { get; set; }

        /// <summary>
        /// Mail of the user.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Mail of the user.")]
        public string Mail { get; set; }

        /// <summary>
        /// Enum attribute which is the type of the user: <see cref="UserType"/>.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the type of the user: ")]
        public UserType UserType { get; set; }

        /// <summary>
        /// The language of the user : EN, FR, DE, ES, IT, NL, PL and PT
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("The language of the user : EN, FR, DE, ES, IT, NL, PL and PT")]
        public string Language { get; set; }

        /// <summary>
        /// The local currency code of the user: EUR, GBP, ...
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The local currency code of the user: EUR, GBP, ...")]
        public string Currency { get; set; }

        /// <summary>
        /// The serial number of the user.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("The serial number of the user.")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Enum attribute which is the type of the operation: <see cref="AddOrUpdateOrDeleteOperationType"/>.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Enum attribute which is the type of the operation: ")]
        public AddOrUpdateOrDeleteOperationType OperationType { get; set; }
    }
}
