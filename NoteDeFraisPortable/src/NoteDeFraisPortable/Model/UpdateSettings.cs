/*
 * Three data contracts describe the input for updating a user's settings, built as a chain.
 * UpdateSettingsInputWithoutLogin holds contact and address fields,
 * UpdateSettingsInputWithoutConfiguration adds name and language, and UpdateSettingsInput adds a
 * configuration string. Each level inherits every data member of the one below it, so a caller can
 * pick the narrowest type that carries the fields it sends.
 */
using System;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.FieldSettings;
using NoteDeFraisPortable.WebService.AdvancedFilters;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateSettingsInputWithoutConfiguration : UpdateSettingsInputWithoutLogin
    {
        [FieldConfigurations]
        [DataMember]
        public string LastName { get; set; }

        [FieldConfigurations]
        [DataMember]
        public string FirstName { get; set; }

        [FieldConfigurations]
        [DataMember]
        public string Language { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateSettingsInput : UpdateSettingsInputWithoutConfiguration, IWithConfiguration
    {
        /// <summary>
        /// IsRequired false lets a message without this member still deserialize, and the property
        /// then stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ConfigurationSettingsStr { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class UpdateSettingsInputWithoutLogin
    {
        /// <summary>
        /// Properties with FilterableProperty are marked as string filters under the given key for
        /// invoice elements. City and CountryCode carry no such attribute, so they are not offered
        /// as filters.
        /// </summary>
        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.address", ElementType.Invoice)]
        public string Address { get; set; }

        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.phoneNumber", ElementType.Invoice)]
        public string PhoneNumber { get; set; }

        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.zipCode", ElementType.Invoice)]
        public string ZipCode { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.faxNumber", ElementType.Invoice)]
        public string FaxNumber { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        [DataMember(IsRequired = false)]
        public bool? UseGps { get; set; }

        [DataMember]
        [FilterableProperty(FilterTarget.All, FieldType.String, "user.param.mailAlias", ElementType.Invoice)]
        public string MailAlias { get; set; }
    }
}
