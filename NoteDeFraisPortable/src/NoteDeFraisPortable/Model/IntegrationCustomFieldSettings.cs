/*
 * Maps an internal custom field to its id in an external integration. The shared Id,
 * Integration_Id and ExtraDataStr come from IntegrationEntitySettings. The full constructor makes
 * a new Id on every call; the empty one leaves everything at its defaults.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.WebServiceNamespace)]
    public class IntegrationCustomFieldSettings : IntegrationEntitySettings
    {
        public IntegrationCustomFieldSettings() { }

        public IntegrationCustomFieldSettings(Guid integrationId, Guid customFieldId, string externalCustomFieldId, string extraDataStr = null)
        {
            Id = Guid.NewGuid();
            Integration_Id = integrationId;
            CustomField_Id = customFieldId;
            ExternalCustomFieldId = externalCustomFieldId;
            ExtraDataStr = extraDataStr;
        }

        [DataMember] public Guid CustomField_Id { get; set; }
        [DataMember] public string ExternalCustomFieldId { get; set; }
    }
}
