/*
 * Default settings for an import, set through one constructor whose optional parameters provide
 * fallbacks such as language "FR" and currency "EUR". Json.NET writes every property with
 * NullValueHandling.Ignore, so null strings, the null IsActive map and a null
 * DefaultProjectUseType are left out of the JSON. The bool and enum properties can never be null,
 * so they are always written.
 */
using System.Collections.Generic;
using Bratera.Service.Common;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
	public class ImportDefaultValues
	{
		/// <summary>
		/// Each parameter sets one property, but some names differ from their property:
		/// defaultSkipCondition sets DefaultSkipConditions, and
		/// shouldCreateCoworkerContactFromNewUsers sets ShouldCreateCoworkerContactFromUser.
		/// </summary>
		public ImportDefaultValues(
			string defaultLanguage = "FR",
			string defaultCurrency = "EUR",
			Dictionary<AddOrUpdateOrDeleteOperationType, bool> isActive = null,
			bool autoCreateProjects = false,
			bool autoCreateGroups = false,
			string groupDefaultName = null,
			string projectDefaultName = null,
			PayIdType payIdType = PayIdType.None,
			DropDownUseType? defaultProjectUseType = null,
			bool notifyByMailIfNeeded = false,
			string defaultProjectRefernce = null,
			bool customFieldForAllCompanyDefaultValue = true,
			ValidatorSkipConditions defaultSkipCondition = ValidatorSkipConditions.None,
			bool shouldCreateCoworkerContactFromNewUsers = true)
		{
			DefaultLanguage = defaultLanguage;
			DefaultCurrency = defaultCurrency;
			IsActive = isActive;
			AutoCreateProjects = autoCreateProjects;
			AutoCreateGroups = autoCreateGroups;
			GroupDefaultName = groupDefaultName;
			PayIdType = payIdType;
			ProjectDefaultName = projectDefaultName;
			DefaultProjectReference = defaultProjectRefernce;
			DefaultProjectUseType = defaultProjectUseType;
			CustomFieldForAllCompanyDefaultValue = customFieldForAllCompanyDefaultValue;
			NotifyByMailIfNeeded = notifyByMailIfNeeded;
			DefaultSkipConditions = defaultSkipCondition;
			ShouldCreateCoworkerContactFromUser = shouldCreateCoworkerContactFromNewUsers;
		}

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<AddOrUpdateOrDeleteOperationType, bool> IsActive { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DropDownUseType? DefaultProjectUseType { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string DefaultProjectReference { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string DefaultCurrency { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string DefaultLanguage { get; set; }

		/// <summary>
		/// Non-nullable, so the Ignore setting never drops it and false is still serialized.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool AutoCreateGroups { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool AutoCreateProjects { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string GroupDefaultName { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public PayIdType PayIdType { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string ProjectDefaultName { get; set; }

		/// <summary>
		/// Defaults to true through the constructor, unlike the other bool flags apart from
		/// ShouldCreateCoworkerContactFromUser.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool CustomFieldForAllCompanyDefaultValue { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool NotifyByMailIfNeeded { get; set; }

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public ValidatorSkipConditions DefaultSkipConditions { get; set; }
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool ShouldCreateCoworkerContactFromUser { get; set; }
	}
}
