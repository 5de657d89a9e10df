/*
 * Serializable user profile holding identity, contact, company and hierarchy data, manager and
 * reviewer details, pay identifiers, configuration references, tags and card ids. Several settings
 * are stored as serialized strings and read back through helper and extension methods. Two setters
 * fill a null assignment from other properties, so the order in which properties are set matters.
 * Helpers test user type and state as bit flags, equality rests on Id alone, and a serialization
 * hook refreshes the legacy UserRole from the access-control configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]

	public class UserResult : IEquatable<UserResult>, IWithId, IPersistentObject, IWithConfiguration, IWithPayIds, IWithROPayIds, IUserPublicApi, IWithAccessControlConfigurations, IWithIKRatesId
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string LastName { get; set; }

		[DataMember]
		public string FirstName { get; set; }

		[DataMember]
		public string Address { get; set; }

		[DataMember]
		public string PhoneNumber { get; set; }

		[DataMember]
		public string Mail { get; set; }        

		[DataMember]
		public string MailAlias { get; set; }

		[DataMember]
		public string ZipCode { get; set; }

		[DataMember]
		public string City { get; set; }

		[DataMember]
		public string FaxNumber { get; set; }

		[DataMember]
		public DateTime CreationDate { get; set; }

		[DataMember]
		public string CountryCode { get; set; }

		[DataMember]
		public string Language { get; set; }

		[DataMember]
		public string Currency { get; set; }

		[DataMember]
		public string LocalCurrency { get; set; }

		[DataMember]
		public string LocalCountry { get; set; }

		[DataMember]
		public bool CanCreateCategories { get; set; }

		[DataMember]
		public int ShemaVersion { get; set; }

		/// <summary>
		/// Optional in the contract, so a payload without it deserializes with null, which makes
		/// both external-user checks false.
		/// </summary>
		[DataMember(IsRequired = false)]
		public ExternalUserType? ExternalUserType { get; set; }

		[DataMember]
		public Guid Company_Id { get; set; }

		[DataMember]
		public Guid? Manager_Id { get; set; }

		[DataMember]
		public Guid? Login_Id { get; set; }

		[DataMember]
		public string AccountantMail { get; set; }

		[DataMember]
		public string AccountantPayId { get; set; }

		[DataMember]
		public Guid? AccountantId { get; set; }

        [DataMember]
        public UserType UserType { get; set; }

        [DataMember]
		public UserState UserState { get; set; }

        [DataMember]
        public bool IsTest { get; set; }

        [DataMember]
        public bool? IsSSODisabled { get; set; }

        [DataMember]
		public long SyncVersion { get; set; }

		[DataMember]
		public string PayId { get; set; }

		[DataMember]
		public string PayId2 { get; set; }

		[DataMember]
		public string PayId3 { get; set; }

		[DataMember]
		public string PayId4 { get; set; }

		[DataMember]
		public string PayId5 { get; set; }

		[DataMember]
		public string PayId6 { get; set; }

        [DataMember]
        public string ManagerFirstName { get; set; }

        [DataMember]
        public string ManagerLastName { get; set; }

        [DataMember]
        public string ManagerMail { get; set; }

        [DataMember]
        public string ManagerPayId { get; set; }

        [DataMember]
        public UserState ManagerUserState { get; set; }

        [DataMember]
		public Guid? Reviewer_Id { get; set; }

        [DataMember]
        public string ReviewerFirstName { get; set; }

        [DataMember]
        public string ReviewerLastName { get; set; }

        [DataMember]
        public string ReviewerMail { get; set; }

        [DataMember]
        public string ReviewerPayId { get; set; }

        [DataMember]
        public UserState ReviewerUserState { get; set; }

        [DataMember]
		public string JobTitle { get; set; }

		[DataMember]
		public List<ExtendedValidator> UserValidators { get; set; }

		[DataMember]
		public string Vendor { get; set; }

		[DataMember]
		[Obsolete("Please use IKRates_Id instead")]
		public string MileageConfigurationsStr { get; set; }

		[DataMember]
		public Guid? IKRates_Id { get; set; }

		[DataMember]
		public Guid? PerDiemConfiguration_Id { get; set; }

		[DataMember]
		public string PerDiemConfigName { get; set; }

        [DataMember]
        public Guid? PerdiemGroupId { get; set; }

        [DataMember]
		public string IKRatesReference { get; set; }

		[DataMember]
		public Guid? ConfigurationSettings_Id { get; set; }

		/// <summary>
		/// Not stored; OnSerializing derives its value from the access-control configuration.
		/// </summary>
		[DataMember]
		[Obsolete("Please use 'AccessControlConfigurationsStr' instead. We've maintained this property as a proxy primarily for compatibility and aiming to prevent modifications to all the test references.We've maintained this property as a proxy primarily for compatibility with public APIs")]
		[NotPersisted]
		public UserRoleEnum? UserRole { get; set; }
        
		[DataMember]
		[OpenApiIgnoreDataMember]
		public string AccessControlConfigurationsStr { get; set; }

		[DataMember]
		public string ConfigurationSettingsStr { get; set; }

		[DataMember]
		public string ConfigurationSettingsReference { get; set; }

		[DataMember]
		public Dictionary<Guid, string> DefaultCustomFieldsValues { get; set; }

		/// <summary>
		/// Backing field for LastLoginDate; it starts null and is only filled through the setter.
		/// </summary>
		private DateTime? lastLoginDate = default(DateTime?);

		/// <summary>
		/// Date of last user logged in, makes call to GetLatestLoginDate to return last login when no value is given, BEWARE when using this for user list !
		/// </summary>
		[DataMember]
		public DateTime? LastLoginDate
		{
			get
			{
				return lastLoginDate;
			}

			// A null assignment is replaced by a lookup over SessionIdsStr, so SessionIdsStr must
			// be set first. Assigning null before then makes the lookup see its old or null value.
			// A non-null value is stored as given.
			set
			{
				lastLoginDate = value ?? UsersHelper.GetLatestLoginDate(SessionIdsStr);
			}
		}

		/// <summary>
		/// Left out of the data contract; here it serves only as input for the LastLoginDate
		/// fallback.
		/// </summary>
		[IgnoreDataMember]
		public string SessionIdsStr { get; set; }

		[DataMember]
		public DateTime? LastSignInDate { get; set; }

		[DataMember]
		public List<Tag> Tags { get; set; }

		[DataMember]
		public List<SimpleTag> SimpleTags { get; set; }

		private List<string> _simpleTagsNames = null;

		[DataMember]
		public List<string> SimpleTagsNames
		{
			get
			{
				return _simpleTagsNames;
			}
			// The names are copied at the moment null is assigned, so SimpleTags must be set
			// beforehand, and later changes to SimpleTags do not refresh them. For example,
			// SimpleTags named A and B give [A, B], while a null SimpleTags leaves the list null.
			set
			{ // null is replaced by the names of SimpleTags
				if (value == null)
				{
					_simpleTagsNames = SimpleTags?.Select(t => t.Name)?.ToList();
					return;
				}
				_simpleTagsNames = value;
			}
		}

		[DataMember]
		public List<Tag> Groups { get; set; }

		[DataMember]
		public bool IsTOSSigned { get; set; }

		[NotPersisted]
		[DataMember]
		public string ExtraData { get; set; }

		[NotPersisted]
		[IgnoreDataMember]
		public string GeneratedPassword { get; set; }

		[DataMember]
		public string SocialAuthStr { get; set; }

        /// <summary>
        /// EmitDefaultValue false omits the three card ids from the data-contract output while they
        /// are null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid? AlvonorCardId { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Guid? SwanCardId { get; set; }

		[DataMember(EmitDefaultValue = false)]
		public Guid? SwanPhysicalCardId { get; set; }

		#region Readonly Properties
		/// <summary>
		/// Uses "First Last" only when both names are non-null. Empty strings still count, so two
		/// empty names give a single space. If either name is null, the name is derived from Mail
		/// by GetFullNameFromEmail.
		/// </summary>
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string FullName => FirstName != null && LastName != null ? FirstName + " " + LastName : UserAndLogin.GetFullNameFromEmail(Mail);
		/// <summary>
		/// Plain concatenation in which null parts become empty: both null give a lone space, and a
		/// first name "Ann" alone gives "Ann ". ReviewerFullName follows the same rule.
		/// </summary>
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ManagerFullName => ManagerFirstName + " " + ManagerLastName;

		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public string ReviewerFullName => ReviewerFirstName + " " + ReviewerLastName;
		#endregion

		#region Functions

		/// <summary>
		/// Two users are equal exactly when the other is non-null and has the same Id; all other
		/// fields are ignored.
		/// </summary>
		public virtual bool Equals(UserResult other)
		{
			return other != null && other.Id == Id;
		}

		public override bool Equals(object obj)
		{
			// Compares Id directly rather than calling the virtual overload, so a subclass that
			// overrides Equals(UserResult) does not change this result.
			var other = obj as UserResult;

			return other != null && other.Id == Id;
		}

		public bool IsActive()
		{
			// Tests UserState as bit flags: true when every bit of Activated is set, whatever
			// other bits are present. The type and state checks below follow the same pattern.
			return (UserState & UserState.Activated) == UserState.Activated;
		}

        public bool IsValidated()
        {
            return (UserState & UserState.Validated) == UserState.Validated;
        }

        public bool IsAccountant()
		{
			return (UserType & UserType.Accountant) == UserType.Accountant;
		}

		public bool IsNotUpdatedInImport()
		{
			return (UserType & UserType.NotUpdatedInImport) == UserType.NotUpdatedInImport;
		}

		public bool IsNotDisabledInImport()
		{
			return (UserType & UserType.NotDisabledInImport) == UserType.NotDisabledInImport;
		}

		public bool CanBeConsideredAsFreeAccountant()
		{
			// An accountant without the admin flag qualifies outright. An accountant who is also
			// an admin qualifies only when HasFullAccessOnlyForSpecifiedPages holds for the user
			// list and accountant list pages.
			return ((IsAccountant() && !IsAdmin()) ||
					(IsAccountant() && IsAdmin() && this.GetAccessControlConfigurations().HasFullAccessOnlyForSpecifiedPages(AdminPanelPage.UserList, AdminPanelPage.AccountantList)));
		}

        public bool IsAdmin()
        {
            return (UserType & UserType.Admin) == UserType.Admin;
        }

        public bool IsEmployee()
		{
			return (UserType & UserType.Employee) == UserType.Employee;
		}

		public bool IsExternalUserFromBackend()
		{
			// A null ExternalUserType matches neither Backend nor Partner, so both checks return
			// false.
			return ExternalUserType == Bratera.Service.Common.ExternalUserType.Backend;
		}

		public bool IsExternalUserFromPartner()
		{
			return ExternalUserType == Bratera.Service.Common.ExternalUserType.Partner;
		}

		public bool HasManager()
		{
			// A manager id equal to the user's own Id counts as no manager; HasReviewer applies
			// the same rule to Reviewer_Id.
			return Manager_Id != null && Manager_Id != Id;
		}

		public bool HasReviewer()
		{
			return Reviewer_Id != null && Reviewer_Id != Id;
		}

		public override int GetHashCode()
		{
			// Hashes the Id alone, which matches both Equals overloads, so users behave
			// consistently as dictionary keys and in sets.
			return Id.GetHashCode();
		}

		// For Back_Comp: use local currency if exists
		public string GetLocalCurrency()
		{
			// A null, empty or whitespace-only LocalCurrency falls back to Currency, which may
			// itself be null.
			return !string.IsNullOrWhiteSpace(LocalCurrency) ? LocalCurrency : Currency;
		}
		
		public string GetLocalCountry()
		{
			// Same fallback for the country: a blank LocalCountry yields CountryCode.
			return !string.IsNullOrWhiteSpace(LocalCountry) ? LocalCountry : CountryCode;
		}

		public List<MileagesConfiguration> GetMileageConfigurations()
		{
			// Builds the list from the obsolete MileageConfigurationsStr, using the effective
			// local currency and tagging it with the user-account source.
			return MileageConfigurationHelpers.GetMileageConfigurations(MileageConfigurationsStr, GetLocalCurrency(), MileageConfigSourceEnum.UserAccount);
		}
		public bool IsVendor()
		{
			// Any non-blank Vendor makes the user a vendor; whitespace alone does not.
			return !string.IsNullOrWhiteSpace(Vendor);
		}

		public SocialAuth GetSocialAuth()
		{
			return SocialAuthStr.FromSerializedString<SocialAuth>();
		}

		#endregion

		/// <summary>
		/// Runs before each serialization by serializers that honour OnSerializing. It overwrites
		/// any UserRole set by hand with the value converted from the current access-control
		/// configuration.
		/// </summary>
		[OnSerializing]
		void OnSerializing(StreamingContext context)
		{
			// For backward compatibility we need to fill up the obsolete/deprecated property UserRole
			UserRole = this.GetAccessControlConfigurations().ToUserRole();
		}
	}
}
