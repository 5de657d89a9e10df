/*
 * Holds one company's link to an external service: the external company id, the integration
 * setting it uses, the access and request tokens with their creation and expiry dates, and a JSON
 * string of extra settings. GetSpecificSettings parses that string into a dictionary on demand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The link of the company to an external service (integration): its external id, tokens and
    /// specific settings.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CompanyLink : IWithId, IPersistentObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ExternalCompany_Id { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? IntegrationCompanySetting_Id { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string AccessToken { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string AccessTokenSecret { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? TokenCreationDate { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? TokenExpirationDate { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string RequestTokenWithSecret { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string RequestToken { get; set; }

        /// <summary>
        /// JSON map of the settings specific to the linked service.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string SpecificSettingsStr { get; set; }

        /// <summary>
        /// Parses SpecificSettingsStr again on every call and never writes back, so edits to the
        /// returned dictionary do not change the stored string.
        /// </summary>
        public Dictionary<string, string> GetSpecificSettings()
        {
            // A null, empty or whitespace-only string gives null rather than an empty dictionary,
            // so callers must check for null before looking up a key.
            return string.IsNullOrWhiteSpace(SpecificSettingsStr) ? null : SpecificSettingsStr.FromSerializedString<Dictionary<string, string>>(SerializationType.Json);
        }
    }
}
