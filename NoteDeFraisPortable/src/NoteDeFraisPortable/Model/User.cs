/*
 * The user account entity, serialized as a data contract, with its identity, state and role flags,
 * six pay IDs, currency and country settings, and links to manager, reviewer and configuration
 * records. The helper methods read answers out of these fields. Role and state checks mask
 * bit-flag enums. Local country and currency fall back to the home values when blank. Pay IDs are
 * gathered into a dictionary through reflection, and a user-agent prefix is mapped to a signup
 * source.
 */
namespace NoteDeFraisPortable.Model
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.Serialization;
	using Bratera.Service.Common;
	using Bratera.Service.Common.Model;
	using Bratera.Service.Common.Model.Mileages;
	using NoteDeFraisPortable.Model.DB;
	using NoteDeFraisPortable.WebService;
	using NoteDeFraisPortable.WebService.AdvancedFilters;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	[DebuggerDisplay("PayId={PayId};UserState={UserState}")]
	public class User : UpdateSettingsInputWithoutConfiguration, IWithConfiguration, IWithMileageConfiguration, IWithWritableMileageConfiguration, IWithId, IPersistentObject, IWithPayIds, IWithROPayIds, ITaggable, IWithLastChangedBy, DB.IWithIKRatesId, IWithCompanyId, IWithAccessControlConfigurations
	{
		/// <summary>
		/// Every combination of list views in which the six pay ID filters appear. It is a const
		/// because attribute arguments must be compile-time constants, and each PayId property's
		/// FilterableProperty attribute uses it.
		/// </summary>
		public const FiltersListView PayIdsFiltersViews = FiltersListView.Reports
			| FiltersListView.Invoices
			| FiltersListView.PersonalVehicles
			| FiltersListView.ProVehicles;

		public User()
		{
			// Without this assignment UserState would hold the enum's zero value, and IsActive
			// would report false for a new user.
			this.UserState = UserState.Active;
		}

		/// <summary>
		/// Copies each argument straight into its property with no validation. CreationDate,
		/// AccessControlConfigurationsStr and the per diem and login-date fields are left at their
		/// defaults for the caller to set.
		/// </summary>
		public User(
			Guid id,
			UserState userState,
			string payId,
			string payId2,
			string payId3,
			string payId4,
			string payId5,
			string payId6,
			bool canCreateCategories,
			int shemaVersion,
			Guid company_Id,
			string countryCode,
			string currency,
			Guid? manager_Id,
			Guid? login_Id,
			UserType userType,
			string externalLoginProviderStr,
			string localCurrency,
			string localCountry,
			string vendor,
			string jobTitle,
			string mileageConfigurationsStr,
			Guid? ikRatesId,
			ExternalUserType? externalUserType,
			Guid? reviewer_Id,
			string mailAlias,
			string configurationSettingsStr,
			Guid? configurationSettingsId,
			string extraData,
			bool isTOSSigned = false,
			string socialAuthStr = null)
		{
			this.Id = id;
			this.UserState = userState;
			this.PayId = payId;
			this.PayId2 = payId2;
			this.PayId3 = payId3;
			this.PayId4 = payId4;
			this.PayId5 = payId5;
			this.PayId6 = payId6;

			this.CanCreateCategories = canCreateCategories;
			this.ShemaVersion = shemaVersion;
			this.Company_Id = company_Id;
			this.CountryCode = countryCode;
			this.Currency = currency;
			this.Manager_Id = manager_Id;
			this.Login_Id = login_Id;
			this.UserType = userType;
			this.ExternalLoginProviderStr = externalLoginProviderStr;
			this.LocalCurrency = localCurrency;
			this.LocalCountry = localCountry;
			this.Vendor = vendor;
			this.JobTitle = jobTitle;
			this.MileageConfigurationsStr = mileageConfigurationsStr;
			this.IKRates_Id = ikRatesId;
			this.ExternalUserType = externalUserType;
			this.Reviewer_Id = reviewer_Id;
			this.MailAlias = mailAlias;
			this.ConfigurationSettingsStr = configurationSettingsStr;
			this.ConfigurationSettings_Id = configurationSettingsId;
			this.IsTOSSigned = isTOSSigned;
			this.ExtraData = extraData;
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one, so UserState keeps the enum's
		/// zero value instead of Active. Only the ID and the six pay IDs are set.
		/// </summary>
		public User(
			Guid id,
			string payId,
			string payId2,
			string payId3,
			string payId4,
			string payId5,
			string payId6)
		{
			this.Id = id;
			this.PayId = payId;
			this.PayId2 = payId2;
			this.PayId3 = payId3;
			this.PayId4 = payId4;
			this.PayId5 = payId5;
			this.PayId6 = payId6;
		}

		[DataMember]
		[FilterableProperty(FilterTarget.Backend, FieldType.String, "user.param.id")]
		public Guid Id { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.Enum, "user.param.userState", dropdownFieldName: DropdownFieldName.UserState)]
		public UserState UserState { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.String, "user.param.payId", filtersListView: PayIdsFiltersViews)]
		public string PayId { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.String, "user.param.payId2", filtersListView: PayIdsFiltersViews)]
		public string PayId2 { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.String, "user.param.payId3", filtersListView: PayIdsFiltersViews)]
		public string PayId3 { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.String, "user.param.payId4", filtersListView: PayIdsFiltersViews)]
		public string PayId4 { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.String, "user.param.payId5", filtersListView: PayIdsFiltersViews)]
		public string PayId5 { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.String, "user.param.payId6", filtersListView: PayIdsFiltersViews)]
		public string PayId6 { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.Backend, FieldType.String, "user.param.creationDate")]
		public DateTime CreationDate { get; set; }

		[DataMember]
		public bool CanCreateCategories { get; set; }

		[DataMember]
		public int ShemaVersion { get; set; }

		[NotPersisted]
		[DataMember]
		public string ExtraData { get; set; }

		[DataMember]
		public Guid Company_Id { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.Backend, FieldType.String, "user.param.currency")]
		public string Currency { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.Backend, FieldType.UniqueIdentifier, "user.param.managerId")]
		public Guid? Manager_Id { get; set; }

		[DataMember]
		public Guid? Login_Id { get; set; }

		/// <summary>
		/// enumIsBitField matches how UserType is used below, where a single user can carry several
		/// role flags at once and each check masks one of them.
		/// </summary>
		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.Enum, "user.param.userType", dropdownFieldName: DropdownFieldName.UserType, enumIsBitField: true)]
		public UserType UserType { get; set; }

		[NotPersisted]
		[Obsolete("Please use 'AccessControlConfigurationsStr' instead. This property is " +
			"only here to avoid the failure of EnumsDocsVerification test for now." +
			"and should be completely removed completely when we remove the column from the DB and align the table" +
			"EnumsDescriptionTable after US 227629")]
		public UserRoleEnum? UserRole { get; }

		[DataMember]
		public string AccessControlConfigurationsStr { get; set; }

		[DataMember]
		public string ExternalLoginProviderStr { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.Enum, "user.param.localCurrency", dropdownFieldName: DropdownFieldName.LocalCurrency)]
		public string LocalCurrency { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.All, FieldType.Enum, "user.param.localCountry", dropdownFieldName: DropdownFieldName.LocalCountry)]
		public string LocalCountry { get; set; }

		[DataMember]
		public string Vendor { get; set; }

		[DataMember]
		public string JobTitle { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.Backend, FieldType.Json, "user.param.mileageConfiguration")]
		public string MileageConfigurationsStr { get; set; }

		[DataMember]
		public Guid? IKRates_Id { get; set; }

		[DataMember]
		public Guid? ConfigurationSettings_Id { get; set; }

		[DataMember]
		public ExternalUserType? ExternalUserType { get; set; }

		[DataMember]
		[FilterableProperty(FilterTarget.Backend, FieldType.UniqueIdentifier, "user.param.reviewerId")]
		public Guid? Reviewer_Id { get; set; }

		[DataMember]
		public string ConfigurationSettingsStr { get; set; }

		[DataMember]
		public bool? AcceptedServiceTerms { get; set; }

		[DataMember]
		public string LastChangedBy { get; set; }

		[DataMember]
		public Guid? PerDiemConfiguration_Id { get; set; }

		[DataMember]
		public Guid? PerdiemGroupId { get; set; }

		[DataMember]
		public DateTime? LastLoginDate { get; set; }

		[DataMember]
		public DateTime? LastCollaboratorReminderDate { get; set; }

		[DataMember]
		public bool IsTOSSigned { get; set; }

		public bool IsActive()
		{
			// Tests only the Active bit and ignores any others, so a state of Active combined with
			// Validated still counts as active.
			return (this.UserState & UserState.Active) == UserState.Active;
		}

		public bool CanRefund()
		{
			return (this.UserType & UserType.CanRefund) == UserType.CanRefund;
		}

		public bool IsAdmin()
		{
			return (this.UserType & UserType.Administrator) == UserType.Administrator;
		}

		public bool IsExternalUser()
		{
			// False both when ExternalUserType is null and when it is None. Any other value marks
			// the user as external.
			return this.ExternalUserType is not null and not Bratera.Service.Common.ExternalUserType.None;
		}

		public bool IsAccountant()
		{
			return (this.UserType & UserType.Accountant) == UserType.Accountant;
		}

		public bool IsSelfManager()
		{
			// A null Manager_Id or one equal to the user's own Id both mean self-managed.
			// HasManager is the exact negation of this test.
			return this.Manager_Id == this.Id || this.Manager_Id == null;
		}

		public bool IsSelfReviewer()
		{
			return this.Reviewer_Id == this.Id || this.Reviewer_Id == null;
		}

		public bool IsVendor()
		{
			return !string.IsNullOrWhiteSpace(this.Vendor);
		}

		public bool HasManager()
		{
			// A manager pointing back at the user itself is not treated as having a manager, which
			// keeps this method consistent with IsSelfManager.
			return this.Manager_Id != null && this.Manager_Id != Id;
		}

		public bool HasReviewer()
		{
			// Mirrors HasManager for the reviewer: it is true only for a non-null Reviewer_Id that
			// differs from Id.
			return this.Reviewer_Id != null && this.Reviewer_Id != Id;
		}

		public static string GetFullNameFromEmail(string email)
		{
			return email?.Split('@')[0];
		}

		public static UserState GetUserStateFromOperation(UserOperationType operation, UserState currentState)
		{
			// Each operation sets or clears one flag and keeps the rest. Activate on Validated
			// gives Validated|Active, and Deactivate then clears Active but leaves Validated. Any
			// operation not listed returns the state unchanged.
			switch (operation)
			{
				case UserOperationType.Activate:
					currentState = currentState | UserState.Active;
					break;
				case UserOperationType.Deactivate:
					currentState = currentState & ~UserState.Active;
					break;

				case UserOperationType.Validate:
					currentState = currentState | UserState.Validated;
					break;
			}

			return currentState;
		}

		public static UserType GetDefaultUserTypeForAccountant()
		{
			// The accountant default keeps the Employee and CanRefund flags alongside the role, so
			// CanRefund() is true for such users.
			return UserType.Employee | UserType.Accountant | UserType.CanRefund;
		}

		public static UserType GetDefaultUserTypeForAdmin()
		{
			// Same pattern as the accountant default, with Administrator in place of Accountant.
			return UserType.Employee | UserType.Administrator | UserType.CanRefund;
		}

		public List<MileagesConfiguration> GetMileageConfigurations()
		{
			// Parsing of the stored JSON string is delegated, passing along the user's Currency
			// and marking the source as user-level configuration.
			return MileageConfigurationHelpers.GetMileageConfigurations(
				this.MileageConfigurationsStr,
				this.Currency,
				MileageConfigSourceEnum.FromUser);
		}

		public Dictionary<PayIdType, string> GetPayIdsDict()
		{
			var result = new Dictionary<PayIdType, string>();
			// Property names are built as PayId, PayId2 … PayId6. The same names are parsed into
			// PayIdType, so the enum members and property names must match exactly, or Enum.Parse
			// throws or the reflected property is null.
			for (int i = 1; i <= 6; i++)
			{
				var propName = "PayId";

				if (i > 1)
				{
					propName += i.ToString();
				}

				var payIdEnumValue = (PayIdType)Enum.Parse(typeof(PayIdType), propName);
				string payIdValue = (string)this.GetType().GetRuntimeProperty(propName).GetValue(this);

				// Null or empty pay IDs are skipped. With PayId "A" and PayId3 "C" only, the
				// result is {PayId: "A", PayId3: "C"}.
				if (!string.IsNullOrEmpty(payIdValue))
				{
					result.Add(payIdEnumValue, payIdValue);
				}
			}

			return result;
		}

		public bool GetHasLocalCountry()
		{
			// Because GetLocalCountry falls back to CountryCode, a blank LocalCountry always
			// yields false. With CountryCode "FR", LocalCountry "be" gives true and "fr" gives
			// false, since the comparison ignores case.
			return !string.IsNullOrWhiteSpace(this.CountryCode) && !this.CountryCode.Equals(GetLocalCountry(), StringComparison.OrdinalIgnoreCase);
		}

		public string GetLocalCountry()
		{
			// A whitespace-only LocalCountry counts as unset and falls back to CountryCode.
			return !string.IsNullOrWhiteSpace(this.LocalCountry) ?
				this.LocalCountry : this.CountryCode;
		}

		public string GetLocalCurrency()
		{
			return !string.IsNullOrWhiteSpace(this.LocalCurrency) ?
				this.LocalCurrency : this.Currency;
		}

		public bool GetHasLocalCurrency()
		{
			// Same logic as GetHasLocalCountry: Currency "EUR" with LocalCurrency "usd" is true,
			// while a blank LocalCurrency is false.
			return !string.IsNullOrWhiteSpace(this.Currency) && !this.Currency.Equals(GetLocalCurrency(), StringComparison.OrdinalIgnoreCase);
		}

		public SignupSource? GetSignupSource(string userAgent)
		{
			if (userAgent == null)
			{
				return null;
			}

			// Split always returns at least one element, so First never throws. A user agent with
			// no '-' is compared whole.
			var userAgentType = userAgent.Split('-').First();
			// Matching is case-sensitive, so "Android-9" maps to Android but "android-9" returns
			// null, like any unknown prefix.
			switch (userAgentType)
			{
				case "WP":
					return SignupSource.WP;

				case "IPhone":
					return SignupSource.IPhone;

				case "Android":
					return SignupSource.Android;

				default:
					return null;
			}
		}
	}
}
