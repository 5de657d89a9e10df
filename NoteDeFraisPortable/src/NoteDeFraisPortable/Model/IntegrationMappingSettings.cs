/*
 * One pairing of an internal id and name with an external id and name, optionally under a parent
 * mapping through ParentId. All members are data contract members.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IntegrationMappingSettings
	{
		public IntegrationMappingSettings()
		{
		}

		/// <summary>
		/// Unlike the custom field settings, the caller supplies Id. Positionally, externalId comes
		/// third and internalName fourth; parentId stays null for a top-level mapping.
		/// </summary>
		public IntegrationMappingSettings(Guid id, Guid internalId, string externalId, string internalName, string externalName, Guid? parentId = null)
		{
			Id = id;
			InternalId = internalId;
			InternalName = internalName;
			ExternalId = externalId;
			ExternalName = externalName;
			ParentId = parentId;
		}

		[DataMember] public Guid Id { get; set; }
		[DataMember] public Guid InternalId { get; set; }
		[DataMember] public string ExternalId { get; set; }
		[DataMember] public string InternalName { get; set; }
		[DataMember] public string ExternalName { get; set; }
		[DataMember] public Guid? ParentId { get; set; }
	}
}
