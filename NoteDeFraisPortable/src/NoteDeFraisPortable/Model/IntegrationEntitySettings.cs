/*
 * Base for integration mapping entries. It holds an entry id, the owning integration's id and
 * extra data kept as a JSON string, which GetCustomFieldValueExtraData turns into an
 * IntegrationSettingExtraData object.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IntegrationEntitySettings : IIntegrationEntitySettings
	{
		[DataMember] public Guid Id { get; set; }
		[DataMember] public Guid Integration_Id { get; set; }
		[DataMember] public string ExtraDataStr { get; set; }

		/// <summary>
		/// When IsNullOrEmptyJsonObject holds for ExtraDataStr, no parsing happens and a new
		/// IntegrationSettingExtraData built from string.Empty is returned. Otherwise the string is
		/// deserialized as JSON.
		/// </summary>
		public IntegrationSettingExtraData GetCustomFieldValueExtraData()
		{
			IntegrationSettingExtraData extraData;

			if (!ExtraDataStr.IsNullOrEmptyJsonObject())
			{
				extraData = ExtraDataStr.FromSerializedString<IntegrationSettingExtraData>(SerializationType.JSON);
			}
			else
			{
				extraData = new IntegrationSettingExtraData(string.Empty);
			}
			return extraData;
		}
	}
}
