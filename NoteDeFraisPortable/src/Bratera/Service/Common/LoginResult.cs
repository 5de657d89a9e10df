/*
 * Defines the data contracts returned after sign-in: an abstract base with profile, token and
 * session fields, a full LoginResult for the signed-in user, and a LightLoginResult for a
 * delegated second context that is nested inside LoginResult. Fields travel through DataContract
 * attributes. The computed properties marked JsonProperty (FullName, Version, Logo,
 * HasMileageFeature, HasAccountant, RequiresVATCode) are written to JSON but are not data members.
 * LoginResult has factories for error and social-user answers, getters that read nullable server
 * flags and the local currency and country, and an OnSerializing hook that rebuilds the obsolete
 * UserRole from the access-control string before each write. Each instance caches its culture from
 * Language.
 */
using Bratera.Common.Taxes;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.ModelExtensions;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Model.SocialSSO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.WebService;

namespace Bratera.Service.Common
{
    /// <summary>
    /// Reduced session data for a second, delegated context, carried inside LoginResult.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LightLoginResult : ALoginResult
    {
        /// <summary>
        /// EmitDefaultValue = false leaves out the enum's zero value, so a reader with no member
        /// gets that same default back.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ExternalUserType ExternalUserType { get; set; }
        /// <summary>
        /// Holds the light company shape, not the full CompanyResult that LoginResult carries; a
        /// null company is omitted from the output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public LightCompanyResult Company { get; set; }

        /// <summary>
        /// Null is omitted. The next field works the same way.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DelegatedUserMail { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DelegatedUserFullName { get; set; }

        /// <summary>
        /// False is not written, so a missing member reads back as false.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool IsIntercomHiddenForClient { get; set; }

        /// <summary>
        /// Light results have no user type to test, so the admin check cannot be answered and
        /// throws.
        /// </summary>
        public override bool IsAdmin()
        {
            // Any caller holding an ALoginResult must check that it is a LoginResult before asking
            // for admin rights, or this exception is thrown.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Session data common to full and light login answers.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public abstract class ALoginResult : BaseResponse
    {
        [System.Runtime.Serialization.DataMember]
        public Guid Id { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string UserToken { get; set; }

        /// <summary>
        /// Null is still written as nil here, because EmitDefaultValue keeps its default of true.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public ulong? UserTokenDurationSeconds { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string LastName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string FirstName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Address { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string City { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string PhoneNumber { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Mail { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string ZipCode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string MailAlias { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Language { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime CreationDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string CountryCode { get; set; }

        /// <summary>
        /// False is omitted from the output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool IsTest { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool IsTOSSigned { get; set; }

        /// <summary>
        /// Error answers from GetLoginResult carry DateTime.MinValue here, not null, so a null
        /// check alone does not detect them.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public DateTime? ExpirationDate { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string ExtraData { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public bool HasExternalLogin { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string ExternalLogoutLink { get; set; }

        /// <summary>
        /// Guid.Empty is omitted, so an unset session id does not appear on the wire.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Null is omitted from the output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? PerDiemConfiguration_Id { get; set; }

        /// <summary>
        /// Culture is cached lazily from Language the first time it is needed; changing Language
        /// later does not refresh it.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember]
        private CultureInfo userCulture;

        /// <summary>
        /// If the lookup returns null, the cache stays null, so the lookup runs again on every call
        /// until it yields a culture.
        /// </summary>
        public CultureInfo GetCulture()
        {
            return userCulture ?? (userCulture = BaseLocalizedResourceManager.GetCultureInfo(Language));
        }

        /// <summary>
        /// Falls back to a name derived from the mail when either name part is null; an empty
        /// string still counts as set.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string FullName => FirstName == null || LastName == null ? UserAndLogin.GetFullNameFromEmail(Mail) : FirstName + " " + LastName;

        /// <summary>
        /// Fixed at 2 and written to JSON on every serialization; it is not a data member.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int Version => 2;

        /// <summary>
        /// LoginResult answers by testing bits of UserType, while LightLoginResult always throws.
        /// </summary>
        public abstract bool IsAdmin();
    }

    /// <summary>
    /// Full answer for the signed-in user: profile, company, roles, delegation, settings and per
    /// diem options.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class LoginResult : ALoginResult, ILoginResponse, IWithAccessControlConfigurations
    {
        /// <summary>
        /// Builds a status-only answer: apart from code, message and expiry, every field keeps its
        /// default, including an empty Id and a null UserToken.
        /// </summary>
        public static LoginResult GetLoginResult(ResultCodeEnum resultCode, string userMessage)
        {
            LoginResult lr = new LoginResult();

            lr.ResultCode = resultCode;
            lr.UserMessage = userMessage;
            // Error results get DateTime.MinValue as expiry rather than null.
            lr.ExpirationDate = new DateTime();

            return lr;
        }
        /// <summary>
        /// Sets no token and no expiry, so ExpirationDate stays null here, unlike in
        /// GetLoginResult. If firstName or lastName is null, FullName falls back to the name
        /// derived from email.
        /// </summary>
        public static LoginResult GetLoginResultForSocialUser(string email, string firstName, string lastName, ResultCodeEnum resultCode)
        {
            LoginResult lr = new LoginResult();
            lr.ResultCode = resultCode;
            // True is emitted. For ordinary users the false value is omitted.
            lr.IsSocialUser = true;
            lr.Mail = email;
            lr.FirstName = firstName;
            lr.LastName = lastName;
            return lr;
        }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string MfaJwt { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string QrCodeUrl { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string FaxNumber { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Currency { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool CanCreateCategories { get; set; }

        /// <summary>
        /// A plain data member that whoever fills the result must set. It is separate from the
        /// computed Version, which is fixed and appears only in JSON.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int ShemaVersion { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Guid Company_Id { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Guid Login_Id { get; set; }

        /// <summary>
        /// Null is written as nil, since EmitDefaultValue is not turned off.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Guid? Manager_Id { get; set; }
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string ManagerFullName { get; set; }

        /// <summary>
        /// A flag set read by IsAdmin and IsAccountant, so one user can carry several of these
        /// types at once.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public UserType UserType { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool CanSubmit { get; set; }
        
        /// <summary>
        /// Kept only as a proxy; OnSerializing overwrites it from AccessControlConfigurationsStr,
        /// so any value set here directly is lost on output.
        /// </summary>
        [Obsolete("Please use 'AccessControlConfigurationsStr' instead. We've maintained this property as a proxy primarily for compatibility with public APIs")]
        [System.Runtime.Serialization.DataMember]
        public UserRoleEnum? UserRole { get; set; }
        
        /// <summary>
        /// OnSerializing reads the configurations through this object's
        /// GetAccessControlConfigurations and turns them into UserRole, so this string is the value
        /// to set.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string AccessControlConfigurationsStr { get; set; }
        [System.Runtime.Serialization.DataMember]
        public List<NoteDeFraisPortable.Model.Tag> Tags { get; set; }

        /// <summary>
        /// False is omitted. The same holds for HasVirtualPayment below.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HasPerdiem { get; set; }
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HasVirtualPayment { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string PerdiemCountry { get; set; }

        /// <summary>
        /// A non-nullable enum, so its zero value is omitted and a reader sees that same default.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public PerdiemCalculationPeriodType PerdiemCalculationPeriodType { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HasCustomPerDiem { get; set; }

        /// <summary>
        /// Nullable, and null is omitted from the output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public PerDiemType? PerDiemType { get; set; }

        /// <summary>
        /// Upper-cases CountryCode before the lookup, so "fr" and "FR" give the same answer. This
        /// appears in JSON only and is not a data member.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool HasMileageFeature => Constants.AllowedCountriesForMileageFeature.Contains(CountryCode?.ToUpperInvariant());

        /// <summary>
        /// Null is omitted here, and GetIsAllowedToUse turns null into true, so a missing value
        /// means allowed for any code that uses the getter.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? IsAllowedToUse { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool UseGps { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool IsSelfManager { get; set; }

        /// <summary>
        /// Read through GetIsSelfReviewer, which treats null as true.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public bool? IsSelfReviewer { get; set; }
        
        /// <summary>
        /// Serialized under the name "IsManager", so renaming the property does not change the wire
        /// format.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, Name = "IsManager")]
        public bool IsManagerOrValidator { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public bool IsVehiclesValidator { get; set; }
        
        /// <summary>
        /// Read through GetIsReviewer, which treats null as true.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public bool? IsReviewer { get; set; }
        
        /// <summary>
        /// Logo, HasAccountant, PartnerHasMultiAccount and RequiresVATCode read the company through
        /// null-conditional access, so a null company never throws in those members.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public CompanyResult Company { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public UserState UserState { get; set; }

        /// <summary>
        /// A set accountant id alone makes HasAccountant true, even when the partner is not an
        /// accounting partner.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public Guid? Accountant_Id { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public DateTime? OfferExpirationDate { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public OfferType? CompanyOfferType { get; set; }

        /// <summary>
        /// Unlike the three settings dictionaries below, a null value here is still written as nil.
        /// The other three are omitted when null.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Dictionary<string, string> CompanyConfigurationSettings { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Dictionary<string, string> DefaultCompanyConfigurationSettings { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Dictionary<string, string> UserConfigurationSettings { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Dictionary<string, string> ValidatorSettings { get; set; }

        /// <summary>
        /// False is omitted, as it also is for CanDelete below.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool CanEdit { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool CanDelete { get; set; }

        /// <summary>
        /// The delegation fields from here through DelegationTypeEnum match the ones on
        /// LightLoginResult, and each one is omitted when it holds its default value.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ExternalUserType ExternalUserType { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DelegatedUserMail { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string DelegatedUserFullName { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? DelegatedUserId { get; set; }

        /// <summary>
        /// A non-nullable enum, so its zero value is omitted on output.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public UserRightsEnum DelegatedUserRights { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DelegationTypeEnum DelegationTypeEnum { get; set; }

        /// <summary>
        /// Serialized as its own data contract and omitted when null. Its IsAdmin throws, so
        /// callers should not ask it for admin rights.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public LightLoginResult LightLoginResult { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<LightUserCompanyResult> UserCompanies { get; set; }
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? IKRates_Id { get; set; }
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string NextSyncToken { get; set; }
        /// <summary>
        /// False is omitted, so a reader cannot tell a false value from a missing one.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HasPassword { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool IsSocialUser { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public SocialSSoProviderType? SocialAuthProvider { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool HasDiscountCoupon { get; set; } = false;

        /// <summary>
        /// -1 means unset. EmitDefaultValue = false applies to 0, not to -1, so the -1 is still
        /// emitted.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int RemainingCouponDays { get; set; } = -1;

        /// <summary>
        /// Unlike the other optional fields, this one is always emitted, including -1 and 0.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false, EmitDefaultValue = true)]
        public int CreatedSinceInDays { get; set; } = -1;

        /// <summary>
        /// UserType is a flag set, so admin is tested by bit and can combine with other roles.
        /// </summary>
        public override bool IsAdmin()
        {
            return (UserType & UserType.Admin) == UserType.Admin;
        }

        public bool IsAccountant()
        {
            // Uses the same bit test as IsAdmin: a user whose UserType has both Admin and
            // Accountant set answers true to both.
            return (UserType & UserType.Accountant) == UserType.Accountant;
        }

        /// <summary>
        /// Example: with no Accountant_Id and a null Company, the partner comparison sees null and
        /// the result is false.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool HasAccountant => Accountant_Id != null || Company?.Partner?.PartnerType == PartnerType.Account;

        /// <summary>
        /// The comparison with true turns a missing company, a missing partner or a null flag into
        /// false.
        /// </summary>
        public bool PartnerHasMultiAccount() => Company?.Partner?.HasMultiAccount == true;

        /// <summary>
        /// Falls back from the company logo to the partner logo, then to fixed names chosen by the
        /// company mail. A null mail with no logo gives null.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string Logo
        {
            get
            {
                // With no company, none of the fallbacks are tried and the result is null.
                if (Company != null)
                {
                    // IsNullOrEmpty lets an empty logo string fall through to the partner logo.
                    if (!string.IsNullOrEmpty(Company.Logo))
                        return Company.Logo;
                    // Company is already known to be non-null here. The null-conditional on
                    // Partner handles a company that has no partner.
                    if (!string.IsNullOrEmpty(Company?.Partner?.Logo))
                        return Company.Partner.Logo;
                    // Matches the whole address with a case-sensitive comparison. The check below
                    // matches only a domain suffix and is case-sensitive as well.
                    if (Company.Mail?.Equals("admin@customer-one.example") == true)
                        return "solbetor";
                    if (Company.Mail?.EndsWith("@customer-two.example") == true)
                        return "midezo";
                }
                return null;
            }
        }

        /// <summary>
        /// A null answer from the server means allowed; the two reviewer getters below read null as
        /// true in the same way.
        /// </summary>
        public bool GetIsAllowedToUse()
        {
            return IsAllowedToUse ?? true;
        }

        public bool GetIsSelfReviewer() =>  IsSelfReviewer ?? true;
        public bool GetIsReviewer() =>  IsReviewer ?? true;

        /// <summary>
        /// Reads the company's country code, not the user's CountryCode, which is the one
        /// HasMileageFeature reads.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool RequiresVATCode => VatConstants.EuropeanVATAvailableCountries.Contains(Company?.CountryCode?.ToUpperInvariant());

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string PayId { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string PayId2 { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string PayId3 { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string PayId4 { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string PayId5 { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string PayId6 { get; set; }

        /// <summary>
        /// Blank or whitespace-only values count as unset in GetLocalCurrency and HasLocalCurrency.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string LocalCurrency { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string LocalCountry { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public Guid? Reviewer_Id { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public bool ShouldHaveQuickBooksIntegration { get; set; }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public bool HasAttachmentRequest { get; set; }

        /// <summary>
        /// Nullable, and null is still written as nil.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public DateTime? LastSignInDate { get; set; }

        /// <summary>
        /// Uses the local currency when it is set, otherwise the account currency.
        /// </summary>
        public string GetLocalCurrency()
        {
            // A value of only spaces counts as unset. Example: LocalCurrency " " with Currency
            // "EUR" gives "EUR".
            return !String.IsNullOrWhiteSpace(LocalCurrency) ? LocalCurrency : Currency;
        }

        /// <summary>
        /// Example: LocalCountry null with CountryCode "fr" gives "FR". LocalCountry "be" gives
        /// "BE" whatever CountryCode holds.
        /// </summary>
        public string GetLocalCountry()
        {
            // Always upper case, so callers can compare country codes ordinally.
            return !String.IsNullOrWhiteSpace(LocalCountry) ? LocalCountry?.ToUpperInvariant() : CountryCode?.ToUpperInvariant();
        }

        /// <summary>
        /// True only when a local currency exists and differs from Currency, ignoring case: "EUR"
        /// with local "eur" gives false.
        /// </summary>
        public bool HasLocalCurrency()
        {
            // Example: Currency "EUR" with a null LocalCurrency gives false, because the getter
            // falls back to "EUR". A blank Currency gives false before any comparison.
            return !String.IsNullOrWhiteSpace(Currency) && !Currency.Equals(GetLocalCurrency(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Works like HasLocalCurrency for countries. Example: CountryCode "fr" with no local
        /// country compares against "FR" and gives false, while "FR" with local "BE" gives true.
        /// </summary>
        public bool GetHasLocalCountry()
        {
            return !String.IsNullOrWhiteSpace(CountryCode) && !CountryCode.Equals(GetLocalCountry(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Computed from UTC now, so CreationDate should be in UTC; a future date gives a negative
        /// count.
        /// </summary>
        public int GetCreatedSinceInDays() => GetCreatedSinceTimeSpan().Days;
        /// <summary>
        /// DateTime subtraction ignores Kind, so a local-time CreationDate shifts the span by the
        /// UTC offset. An unset CreationDate yields a very large span.
        /// </summary>
        public TimeSpan GetCreatedSinceTimeSpan() => DateTime.UtcNow - CreationDate;

        /// <summary>
        /// Passes the same span used by GetCreatedSinceInDays to UsersHelper, so both read one
        /// moment of UtcNow only if called separately each time.
        /// </summary>
        public UsageTimingFirstMonth GetUsageTiming() => UsersHelper.ToUsageTiming(GetCreatedSinceTimeSpan());

        /// <summary>
        /// Rebuilds the obsolete UserRole from the access-control string just before writing, so
        /// older clients still receive a role.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // Runs on every serialization that honours the attribute, including Json.NET, and
            // leaves the new UserRole on the instance after the write is done.
            UserRole = AccessControlConfigurationsExtensions.ToUserRole(this.GetAccessControlConfigurations());
        }
    }
}
