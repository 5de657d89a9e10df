/*
 * Request contract for creating a company together with its first admin user. Its two constructors
 * fill it either from sign-up values, where one email, currency, country, zip code and phone
 * number serve both company and admin, or from a ManageCompanyInput, where the company is a trial
 * with a fixed source and a one-year override. Two computed properties are kept out of
 * serialization: DisplayName falls back from Name to a name built from Mail, and OverrideDuration
 * parses and formats OverrideDurationStr, which is the value actually sent. Members that neither
 * constructor sets, such as the captcha or the terms flag, stay at their defaults unless the
 * caller assigns them.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common.Model.Companies.Metadata;
using Bratera.Foundations.Serialization;
using Bratera.GoogleCaptcha.Models;
using Bratera.Service;
using NoteDeFraisPortable.Model;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model.Integrations;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.WebService.Api.Input;
using Bratera.Helpers;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// Company sign-up request. It is built either by hand for a sign-up or from a
    /// ManageCompanyInput for API creation.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class CreateCompanyInput: IWithEnvironment
    {
        #region Properties

        /// <summary>
        /// When null or empty, DisplayName uses a name derived from Mail instead.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public CompanyType CompanyType { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string ZipCode { get; set; }

        [DataMember]
        public DateTime? AccountingYearClosure { get; set; }

        /// <summary>
        /// Source for the DisplayName fallback; the sign-up constructor also copies it into
        /// AdminMail.
        /// </summary>
        [DataMember]
        public string Mail { get; set; }
        
        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string FaxNumber { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        /// <summary>
        /// Wire form of OverrideDuration; invalid text is treated as no override.
        /// </summary>
        [DataMember]
        public string OverrideDurationStr { get; set; }

        [DataMember]
        public string VatCode { get; set; }

        [DataMember]
        public string RcsCode { get; set; }

        [DataMember]
        public string ClientCode { get; set; }

        [DataMember]
        public string AccountsSettingsStr { get; set; }

        [DataMember]
        public string SocialReason { get; set; }

        [DataMember(IsRequired=false)]
        public string AdminPayId { get; set; }

        [DataMember(IsRequired=false)]
        public string AdminPayId2 { get; set; }

        [DataMember(IsRequired=false)]
        public string AdminPayId3 { get; set; }

        [DataMember]
        public string AdminLastName { get; set; }

        [DataMember]
        public string AdminFirstName { get; set; }
        
        [DataMember]
        public string AdminAddress { get; set; }

        [DataMember]
        public string AdminMail { get; set; }

        [DataMember]
        public string AdminMailAlias { get; set; }

        [DataMember]
        public string AdminPhoneNumber { get; set; }

        [DataMember]
        public string AdminFaxNumber { get; set; }

        [DataMember]
        public string AdminCountryCode { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string Currency { get; set; }
        
        [DataMember]
        public string AdminCurrency { get; set; }

        /// <summary>
        /// The false initializer equals the type default, so the value is false whether the object
        /// is built in code or by a serializer that skips constructors.
        /// </summary>
        [DataMember]
        public bool ShouldUnsubscribeFromEmails { get; set; } = false;

        [DataMember]
        public string AdminPasswordHash { get; set; }

        [DataMember]
        public string AdminZipCode { get; set; }

        /// <summary>
        /// A false value is left out of the payload and reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue=false,IsRequired=false)]
        public bool IsTest { get; set; }

        /// <summary>
        /// Nullable so an absent offer is distinct from the enum's first value; both constructors
        /// set it.
        /// </summary>
        [DataMember]
        public OfferType? Offer { get; set; }

        /// <summary>
        /// The API constructor always sets ApiBratera here.
        /// </summary>
        [DataMember]
        public SignupSource? SignupSource { get; set; }

        [DataMember(IsRequired=false)]
        public Guid? Referral_Id { get; set; }

        [DataMember]
        public string Coupon { get; set; }

        [DataMember(IsRequired=false)]
        public string StartIdShort { get; set; }

        [DataMember(IsRequired=false)]
        public string StartInvoiceIdShort { get; set; }

        [DataMember(IsRequired = false)]
        public VirtualPaymentConfig VirtualPaymentConfig { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? AccountingModelId { get; set; }

        /// <summary>
        /// Set only by the sign-up constructor; the API constructor leaves it null, and it is
        /// omitted from the payload when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public Guid? CompanyIdOverride { get; set; }

        /// <summary>
        /// Not serialized. Falls back to a name derived from Mail when Name is null or empty.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public string DisplayName
        {
            // Example: Name "" and Mail set gives the name built from Mail by
            // GetFullNameFromEmail; Name "Acme" gives "Acme".
            get
            {
                if (string.IsNullOrEmpty(Name))
                    return UserAndLogin.GetFullNameFromEmail(Mail);
                else
                    return Name;
            }
        }

        /// <summary>
        /// Not serialized; reads and writes OverrideDurationStr. Text that TimeSpan.TryParse
        /// rejects reads as null rather than throwing.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public TimeSpan? OverrideDuration
        {
            get
            {
                // A null string means no override and skips parsing.
                if (OverrideDurationStr == null)
                    return null;

                // The out variable is read only when parsing succeeds, e.g. "366.00:00:00" gives
                // 366 days.
                if (TimeSpan.TryParse(OverrideDurationStr, out TimeSpan timeSpan))
                    return timeSpan;

                // Unparseable text such as "abc" reads as null, while OverrideDurationStr keeps
                // the bad text unchanged.
                return null; 
            }

            // ToString gives the invariant constant format, e.g. "365.00:00:00", which the getter
            // parses back, so a set followed by a get returns the same duration.
            set
            {
                if (!value.HasValue)
                    OverrideDurationStr = null;
                else
                    OverrideDurationStr = value.Value.ToString();
            }
        }

        [DataMember]
        public string Siren { get; set; }
        [DataMember]
        public string SocieteInfoId { get; set; }

        [DataMember]
        public string CompanyFromApiId { get; set; }

        [DataMember]
        public string CompanyIntercomId { get; set; }

        /// <summary>
        /// Omitted from the payload when null; only the sign-up constructor sets it.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public SocialAuth SocialAuth { get; set; }

        [DataMember]
        public string CreatorMail { get; set; }

        /// <summary>
        /// Not set by either constructor, so it stays false unless assigned.
        /// </summary>
        [DataMember]
        public bool IsTOSSigned { get; set; }

        [DataMember]
        public CompanyAttachementState AttachmentState { get; set; }
        
        [DataMember]
        public string GoogleAdId { get; set; }

        [DataMember]
        public string Idfa { get; set; }

        [DataMember]
        public string AdId { get; set; }

        [DataMember]
        public bool? HasOldDesignSetting { get; set; }

        /// <summary>
        /// Text identifier filled from the sign-up constructor's companyId argument, separate from
        /// the Guid in CompanyIdOverride.
        /// </summary>
        [DataMember]
        public string CompanyId { get; set; }
        
        [DataMember]
        public string IntegrationId { get; set; }

        /// <summary>
        /// Neither constructor sets the captcha, so callers must assign it after construction when
        /// it is needed.
        /// </summary>
        [DataMember]
        public GoogleCaptchaInput CaptchaInput { get; set; }

        [DataMember]
        public string ValidationCode { get; set; }

        /// <summary>
        /// Set only by the sign-up constructor; the API path leaves it null.
        /// </summary>
        [DataMember]
        public CustomEnvironment? Environment { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every member at its default; used by deserializers and object initializers.
        /// </summary>
        public CreateCompanyInput() { }
        
        /// <summary>
        /// API creation path: always a trial company with the ApiBratera sign-up source, a
        /// one-year override and admin values copied from the company values.
        /// </summary>
        public CreateCompanyInput(ManageCompanyInput addOrUpdateOrCloseCompanyInput, DateTime? overrideUtcNow = null)
        {
            // Injectable clock, so the one-year duration can be checked in tests.
            DateTime utcNow = overrideUtcNow ?? DateTime.UtcNow;

            Name = addOrUpdateOrCloseCompanyInput.CompanyName;
            Mail = addOrUpdateOrCloseCompanyInput.CompanyMail;
            // Always Trial here, whatever the input holds.
            CompanyType = CompanyType.Trial;

            CountryCode = addOrUpdateOrCloseCompanyInput.Country;

            Language = addOrUpdateOrCloseCompanyInput.Language;

            SocialReason = addOrUpdateOrCloseCompanyInput.SocialReason;

            // The input's ExternalId becomes the client code.
            ClientCode = addOrUpdateOrCloseCompanyInput.ExternalId;

            Currency = addOrUpdateOrCloseCompanyInput.Currency;

            // Fully qualified because the SignupSource property hides the enum type name inside
            // this class.
            SignupSource = NoteDeFraisPortable.Model.SignupSource.ApiBratera;

            // Admin names and mail come from the input's admin fields, while the admin currency
            // and country reuse the company values.
            AdminFirstName = addOrUpdateOrCloseCompanyInput.AdminFirstName;
            AdminLastName = addOrUpdateOrCloseCompanyInput.AdminLastName;
            AdminMail = addOrUpdateOrCloseCompanyInput.AdminMail;
            AdminCurrency = addOrUpdateOrCloseCompanyInput.Currency;
            AdminCountryCode = addOrUpdateOrCloseCompanyInput.Country;

            // Offer must not be null on the input, or this line throws.
            Offer = addOrUpdateOrCloseCompanyInput.Offer.CompanyOfferType;

            // One calendar year measured from now: 365 days, or 366 when the year spans 29
            // February, e.g. 366.00:00:00.
            OverrideDuration = utcNow.AddYears(1) - utcNow;
        }
        
        /// <summary>
        /// Sign-up path: one email, currency, country, zip code and phone number fill both the
        /// company and the admin fields.
        /// </summary>
        public CreateCompanyInput(string companyName, string adminFirstName, string adminLastName, string email, string language, string currency,
            string adminCountryCode, string adminZipCode, string adminPhoneNumber, string adminAddress, SignupSource signupSource, OfferType offerType, bool isTest,
            string idfa, string googleAdId, string adId,
            bool? hasOldDesignSetting = null, string companyId = null, string adminIntegrationId = null, SocialAuth socialAuth = null, 
            Guid? companyIdOverride = null, CustomEnvironment? environment = null)
        {
            // Assignments are independent of each other, so their order does not matter.
            CompanyIdOverride = companyIdOverride;
            Name = companyName;
            AdminFirstName = adminFirstName;
            AdminLastName = adminLastName;
            Mail = email;
            // The same email is used for both the company and the admin.
            AdminMail = email;
            Language = language;
            Currency = currency;
            AdminCurrency = currency;
            AdminCountryCode = adminCountryCode;
            // The admin country also becomes the company country, as do the zip code and phone
            // number below.
            CountryCode = adminCountryCode;
            AdminZipCode = adminZipCode;            
            ZipCode = adminZipCode;
            AdminPhoneNumber = adminPhoneNumber;
            PhoneNumber = adminPhoneNumber;
            AdminAddress = adminAddress;
            SignupSource = signupSource;
            Offer = offerType;
            IsTest = isTest;
            GoogleAdId = googleAdId;
            AdId = adId;
            Idfa = idfa;
            HasOldDesignSetting = hasOldDesignSetting;
            CompanyId = companyId;
            // The adminIntegrationId argument fills the company-level IntegrationId.
            IntegrationId = adminIntegrationId;
            SocialAuth = socialAuth;
            Environment = environment;
        }
        #endregion
    }
}
