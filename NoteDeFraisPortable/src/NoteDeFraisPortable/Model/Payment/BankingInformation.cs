/*
 * Display model for a company banking account. It pairs raw account fields with derived text,
 * color and style for the onboarding status. The full constructors chain into the base one, which
 * resolves a localization manager before assigning OnboardingStatus. That order matters: the
 * status setter immediately recomputes OnboardingStatusStr, localized if a manager exists and the
 * raw enum name otherwise. Json.NET instead uses the empty constructor and writes the status field
 * and string directly, so the manager stays null and the stored string is taken unchanged.
 */
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using System;

namespace NoteDeFraisPortable.Model.Payment
{
    public class BankingInformation
    {
        /// <summary>
        /// Set only by the non-JSON constructors. Being readonly, it stays null on deserialized
        /// instances.
        /// </summary>
        private readonly LocalizationManager _localizationManager;

        [JsonConstructor]
        public BankingInformation()
        {

        }

        /// <summary>
        /// The manager has to be assigned before OnboardingStatus, so that the setter's string uses
        /// localization.
        /// </summary>
        public BankingInformation(string accountName,
                                  DateTime? creationDate,
                                  CompanyOnboardingVerificationStatus? onboardingStatus,
                                  LocContext locContext,
                                  Guid companyLinkId,
                                  string accountHolderName)
        {
            _localizationManager = GetLocalizationManager(locContext);

            AccountName = accountName;
            CreationDate = creationDate;
            OnboardingStatus = onboardingStatus;
            CompanyLinkId = companyLinkId;
            AccountHolderName = accountHolderName;
        }

        public BankingInformation(string accountName,
                                  DateTime? creationDate,
                                  string bic,
                                  string iban,
                                  string accountHolderName,
                                  string addressLine1,
                                  string addressLine2,
                                  string postalCode,
                                  string city,
                                  string countryName,
                                  decimal availableBalanceAmount,
                                  string availableBalanceCurrency,
                                  CompanyOnboardingVerificationStatus? onboardingStatus,
                                  LocContext locContext,
                                  Guid companyLinkId,
                                  string onboardingUrl) :
            this(accountName,
                 creationDate,
                 onboardingStatus,
                 locContext,
                 companyLinkId,
                 accountHolderName)

        {
            Bic = bic;
            Iban = iban;
            // Null parts concatenate as empty text, so "L1" plus null gives "L1," and two nulls
            // give ",".
            AddressLine = addressLine1 + "," + addressLine2;
            PostalCode = postalCode;
            City = city;
            CountryName = countryName;
            AvailableBalance = availableBalanceAmount;
            AccountCurrency = availableBalanceCurrency;
            OnboardingUrl = onboardingUrl;
        }

        /// <summary>
        /// Unlike the full overload, this one sets no Bic, Iban or balance. Those stay null, null
        /// and 0.
        /// </summary>
        public BankingInformation(string accountName,
                                  DateTime? creationDate,
                                  string accountHolderName,
                                  string availableBalanceCurrency,
                                  string addressLine1,
                                  string addressLine2,
                                  string postalCode,
                                  string city,
                                  string countryName,
                                  CompanyOnboardingVerificationStatus? onboardingStatus,
                                  LocContext locContext,
                                  Guid companyLinkId,
                                  string onboardingUrl) :
            this(accountName,
                 creationDate,
                 onboardingStatus,
                 locContext,
                 companyLinkId,
                 accountHolderName)

        {
            AccountName = accountName;
            AccountCurrency = availableBalanceCurrency;
            AddressLine = addressLine1 + "," + addressLine2;
            PostalCode = postalCode;
            City = city;
            CountryName = countryName;
            CompanyLinkId = companyLinkId;
            OnboardingUrl = onboardingUrl;
        }

        public Guid? CompanyLinkId { get; set; }
        public string AccountName { get; set; }
        public string Bic { get; set; }
        public string Iban { get; set; }
        public string AddressLine { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string CountryName { get; set; }
        public string AccountHolderName { get; set; }
        public decimal AvailableBalance { get; set; }
        public string AccountCurrency { get; set; }
        public string OnboardingUrl { get; set; }

        /// <summary>
        /// Ignored by Json.NET. The backing field carries the JSON name instead, so deserialization
        /// bypasses this setter.
        /// </summary>
        [JsonIgnore]
        public CompanyOnboardingVerificationStatus? OnboardingStatus
        {
            get
            {
                return _onboardingStatus;
            }
            set
            {
                _onboardingStatus = value;
                OnboardingStatusStr = GetOnboardingStatusStr();
            }
        }


        /// <summary>
        /// The private setter is reachable by Json.NET through this attribute. A serialized string
        /// therefore round-trips unchanged.
        /// </summary>
        [JsonProperty(nameof(OnboardingStatusStr))]
        public string OnboardingStatusStr { get; private set; }

        [JsonProperty(nameof(OnboardingStatus))]
        private CompanyOnboardingVerificationStatus? _onboardingStatus;
        
        /// <summary>
        /// With no manager, the result is the enum name, or null when there is no status. With a
        /// manager, Enabled and Suspended map to Active and the eight waiting or verification
        /// states map to InProgress. Closing maps to Closing. Any other value, including null, maps
        /// to Closed.
        /// </summary>
        private string GetOnboardingStatusStr()
        {
            if (_localizationManager == null)
            {
                var onboardingStatus = OnboardingStatus;
                return onboardingStatus.HasValue ? onboardingStatus.ToString() : null;
            }

            switch (OnboardingStatus)
            {
                case CompanyOnboardingVerificationStatus.Enabled:
                case CompanyOnboardingVerificationStatus.Suspended:
                    return _localizationManager.GetLocalizedString("brateraCard.account.status.Active");
                case CompanyOnboardingVerificationStatus.WaitingForOnboarding:
                case CompanyOnboardingVerificationStatus.WaitingForIdentityVerification:
                case CompanyOnboardingVerificationStatus.IdentityVerificationProcessing:
                case CompanyOnboardingVerificationStatus.InsufficientDocumentQuality:
                case CompanyOnboardingVerificationStatus.InvalidIdentity:
                case CompanyOnboardingVerificationStatus.PendingDocumentRequest:
                case CompanyOnboardingVerificationStatus.WaitingForInformation:
                case CompanyOnboardingVerificationStatus.Pending:
                    return _localizationManager.GetLocalizedString("brateraCard.account.status.InProgress");
                case CompanyOnboardingVerificationStatus.Closing:
                    return _localizationManager.GetLocalizedString("brateraCard.account.status.Closing");
                default:
                    return _localizationManager.GetLocalizedString("brateraCard.account.status.Closed");
            }
        }

        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Empty when there is no date. Otherwise the date is formatted with the invariant
        /// culture's abbreviated month, whatever the user's culture.
        /// </summary>
        public string CreationDateStr
        {
            get
            {
                return CreationDate.HasValue ? CreationDate.Value.ToString("MMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
            }
        }

        /// <summary>
        /// Without a current view model, it uses the old-mobile color from StateStyle. Otherwise
        /// the platform-specific color comes from the view model.
        /// </summary>
        public object OnboardingStatusColor
        {
            get
            {
                return ViewModel.Current == null
                    ? StateStyle.GetStateColorForOldMobile(OnboardingStatus)
                    : ViewModel.Current.GetPlatformSpecificStateColor(OnboardingStatus);
            }
        }

        public StateStyle StateStyle
        {
            get
            {
                return StateStyle.GetStateStyle(OnboardingStatus);
            }
        }

        /// <summary>
        /// The current view model's localization takes priority over locContext. If both are
        /// absent, the result is null.
        /// </summary>
        private LocalizationManager GetLocalizationManager(LocContext locContext)
        {
            if (ViewModel.Current != null)
            {
                return ViewModel.Current.Localization;
            }
            else if (locContext != null)
            {
                return LocalizationManager.GetLocalizationManager(locContext);
            }
            return null;
        }
    }
}
