/*
 * Maps an internal custom field value to its external id, on top of the shared Id, Integration_Id
 * and ExtraDataStr fields.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IntegrationCustomFieldValueSettings : IntegrationEntitySettings
	{
		public IntegrationCustomFieldValueSettings() { }

		/// <summary>
		/// Despite their names, customFieldId and externalCustomFieldId fill CustomFieldValue_Id
		/// and ExternalCustomFieldValueId, so callers pass the value's ids here. Each call
		/// generates a new Id.
		/// </summary>
		public IntegrationCustomFieldValueSettings(Guid integrationId, Guid customFieldId, string externalCustomFieldId, string extraDataStr = null)
		{
			Id = Guid.NewGuid();
			Integration_Id = integrationId;
			CustomFieldValue_Id = customFieldId;
			ExternalCustomFieldValueId = externalCustomFieldId;
			ExtraDataStr = extraDataStr;
		}

		[DataMember] public Guid CustomFieldValue_Id { get; set; }
		[DataMember] public string ExternalCustomFieldValueId { get; set; }
	}
}
