/*
 * ExtendedTransaction is a display and export view of a stored card transaction. The constructor
 * copies the TransactionInDb through MemberwiseUpdateUsing, then flattens the related invoice,
 * mission, user, payment instrument, project, budget and integration settings into plain
 * properties. Most other properties are computed on read, turning those values into localized
 * strings, color codes and StateStyle objects. A LocContext captured at construction gives the
 * user's language for number and date formatting, and GetLocalizationManager picks where localized
 * strings come from. TransactionExtensions maps a nullable PaymentState to a localization key and
 * a StateStyle, which PaymentStateStr and PaymentStateStyle reuse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.Payment;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model.Card
{
    /// <summary>
    /// DataContractSerializer writes only the members marked [DataMember] under this namespace, so
    /// properties that carry only JsonProperty or JsonIgnore are left out of that format.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ExtendedTransaction : TransactionInDb
    {
        /// <summary>
        /// Serialized under the short member name "L". It is the only source of the user's language
        /// for the formatting getters, and it is null after the parameterless constructor.
        /// </summary>
        [DataMember(Name = "L")]
        private readonly LocContext locContext;

        /// <summary>
        /// Leaves locContext null, so culture lookups receive a null language and
        /// GetLocalizationManager can only use ViewModel.Current.
        /// </summary>
        public ExtendedTransaction() {}

        /// <summary>
        /// userAndLogin and paymentInstrument are dereferenced without null checks, so both must be
        /// non-null. invoice, mission, paymentAuthorization, project, budget and swanIntegration
        /// may be null and then yield null properties.
        /// </summary>
        public ExtendedTransaction(TransactionInDb transaction, IInvoiceBase invoice, Mission mission,
                                   UserAndLogin userAndLogin, PaymentInstrument paymentInstrument,
                                   PaymentTransaction paymentAuthorization, LocContext locContext,
                                   ProjectInDb project = null, BudgetInDb budget = null, IntegrationCompanySettingsWithLink swanIntegration = null)
        {
            //We have to use the public MemberwiseUpdateUsing method with default parameter for omittedProperties to avoid using the internal method instead.
            this.MemberwiseUpdateUsing(transaction);
            // GetAdjustedId and GetMissionState read Type, which is copied from the stored
            // transaction, so these calls must come after MemberwiseUpdateUsing.
            Invoice_Id    = GetAdjustedId(invoice);
            InvoiceName   = invoice?.Name;
            InvoiceState  = invoice?.State;
            Description    = invoice?.Description;
            MissionState  = GetMissionState(mission);
            Mission_Id    = GetAdjustedId(mission);
            CurrentValidatorId = mission?.CurrentValidator_Id;
            MissionType = mission?.MissionType;
            UserFullName  = userAndLogin.FullName;
            UserFirstName = userAndLogin.FirstName;
            UserLastName  = userAndLogin.LastName;
            UserMail      = userAndLogin.Mail;
            MissionShortId = mission?.IdShort;
            MissionName   = mission?.Name;
            UserPayId     = userAndLogin.PayId;
            UserPayId2    = userAndLogin.PayId2;
            UserPayId3    = userAndLogin.PayId3;
            UserPayId4    = userAndLogin.PayId4;
            UserPayId5    = userAndLogin.PayId5;
            UserPayId6    = userAndLogin.PayId6;
            CompanyCurrency    = userAndLogin.Currency;
            // Set before the amounts below are formatted, so they use the user's language.
            this.locContext     = locContext;
            // The result is stored rather than computed on read, so a later change to
            // ValueInCurrency or the language is not reflected here.
            ValueInCurrencyWithCurrencyStr = GetFormattedValueInCurrencyWithCurrencyStr(userAndLogin.Currency, ValueInCurrency);
            LocalCurrency       = userAndLogin.GetLocalCurrency();
            // The local currency amount is formatted with the same culture as the company currency
            // amount above.
            ValueInLocalCurrencyWithCurrencyStr = GetFormattedValueInCurrencyWithCurrencyStr(LocalCurrency, ValueInLocalCurrency);
            // CardNumber takes the instrument's CardKey value, not a separate number field.
            CardNumber = paymentInstrument.CardKey;
            ProjectName = project?.Name;
            BudgetName = budget?.Name;
            PaymentErrorStatus = paymentAuthorization?.ErrorStatus;
            PaymentCardType = paymentInstrument.PaymentCardType;
            PaymentCardStatus = paymentInstrument.CombinedStatus;
            // Yields null when no integration settings are passed or they hold no "accountName"
            // entry.
            AccountName = GetSwanAccountName(swanIntegration);
            // Must run after the memberwise copy because the fallback branch reads Type, and
            // before the PaymentState line below, which reads the result.
            TransactionSource = GetTransactionSource(paymentInstrument);
            // Only Bratera card transactions keep the payment state they were stored with.
            // Virtual card and external transactions are always shown as Cleared.
            PaymentState = TransactionSource == TransactionSourceEnum.BrateraCard ? PaymentState : Model.PaymentState.Cleared;
            Manager_Id = userAndLogin.Manager_Id;
        }

        [ExportableProperty(
            groupKey: "GenExport.Transaction.AccountName",
            order: 26,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        [DataMember]
        public string AccountName { get; set; }

        /// <summary>
        /// Kept in memory only: SQLite ignores it, JSON skips it, and without [DataMember] the data
        /// contract does too.
        /// </summary>
        [IgnoreAttribute]
        [JsonIgnore]
        public BrateraCardStatus? PaymentCardStatus { get; set; }

        [ExportableProperty(
            groupKey: "GenExport.Transaction.DebitDate",
            order: 10,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        [DataMember]
        public DateTime? DebitDate
        {
            // Swan card transactions and fees report TransactionDebitDate, which may be null. All
            // other transactions fall back to TransactionDate.
            get => PaymentCardType == CardType.Swan || Type == TransactionType.Fee ? TransactionDebitDate : TransactionDate;
        }

        /// <summary>
        /// Null when DebitDate has no value. The escaped \a\t prints a literal "at" between the
        /// date and the time.
        /// </summary>
        [IgnoreAttribute]
        [DataMember]
        public string DebitDateFormattedStr
            => DebitDate.HasValue
                ? DebitDate.Value.ToLocalizedShortDateString(
                    provider: BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage),
                    format: "dd MMM yyyy \\a\\t HH:mm")
                : null;

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.InvoiceId",
            order: 22,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public Guid? Invoice_Id { get; set; }

        /// <summary>
        /// Copied from the invoice at construction and used by InvoiceStateColor and
        /// InvoiceStateStyle when no mission state takes priority.
        /// </summary>
        [DataMember]
        public InvoiceState? InvoiceState { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.InvoiceName",
            order: 23,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string InvoiceName { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.State",
            order: 19,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public MissionState? MissionState { get; set; }

        /// <summary>
        /// Copied from userAndLogin. ManagerName is not set by the constructor and has to be filled
        /// in by the caller.
        /// </summary>
        [DataMember]
        public Guid? Manager_Id { get; set; }
        
        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.ManagerName",
            order: 28,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string ManagerName { get; set; }

        [DataMember]
        public Guid? Mission_Id { get; set; }

        [DataMember]
        public Guid? CurrentValidatorId { get; set; }

        [DataMember]
        public MissionType? MissionType { get; set; }

        [DataMember]
        public string BudgetName { get; set; }

        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.ProjectName",
            order: 25,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string ProjectName { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "E-mail",
            order: 23,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserMail { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserId",
            order: 1,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserPayId { get; set; }

        [DataMember]
        public string CardNumber { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserPayId2",
            order: 4,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserPayId2 { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserPayId3",
            order: 5,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserPayId3 { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserPayId4",
            order: 6,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserPayId4 { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserPayId5",
            order: 7,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserPayId5 { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserPayId6",
            order: 8,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserPayId6 { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserFirstName",
            order: 3,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserFirstName { get; set; }

        [DataMember]        
        [ExportableProperty(
            groupKey: "GenExport.Transaction.UserLastName",
            order: 2,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string UserLastName { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.MissionShortId",
            order: 20,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string MissionShortId { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.MissionName",
            order: 21,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string MissionName { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.CompanyCurrency",
            order: 16,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string CompanyCurrency { get; set; }

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.LocalCurrency",
            order: 18,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string LocalCurrency { get; set; }

        [DataMember]
        public string ValueInLocalCurrencyWithCurrencyStr { get; set; }

        [DataMember]
        public TransactionSourceEnum TransactionSource { get; set; }

        /// <summary>
        /// Recomputed on every read from Value and Currency, unlike ValueInCurrencyWithCurrencyStr,
        /// which is fixed at construction.
        /// </summary>
        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string ValueWithCurrencyStr
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", Value.ToString(format: ViewModel.GetCurrencyFormatPattern(Currency), provider: BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage)), Currency);
            }
        }

        /// <summary>
        /// Only Swan card transactions with a card amount get a string. The code is fixed to "EUR"
        /// and the invariant culture, not the user's language.
        /// </summary>
        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string ValueInCardCurrencyWithCurrencyStr => PaymentCardType == CardType.Swan && ValueInCardCurrency.HasValue ? GetFormattedValueInCurrencyWithCurrencyStr("EUR", ValueInCardCurrency, CultureInfo.InvariantCulture) : null;

        /// <summary>
        /// Set once by the constructor, and left null after the parameterless constructor.
        /// </summary>
        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string ValueInCurrencyWithCurrencyStr { get; set; }

        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string TransactionDateFormattedStr =>
            TransactionDate.ToLocalizedShortDateString(
                provider: BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage),
                format: "dd MMM yyyy \\a\\t HH:mm");

        /// <summary>
        /// Prefers the debit date string, so for Swan card transactions and fees without a debit
        /// date it shows the transaction date instead.
        /// </summary>
        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string TransactionDateComputedStr => DebitDateFormattedStr.IsNullOrEmpty()
                                                        ? TransactionDateFormattedStr
                                                        : DebitDateFormattedStr;
        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string StateStr
        {
            get
            {
                // With no manager it returns the raw IntegrationState name instead of a localized
                // mission label.
                var locManager = GetLocalizationManager(locContext);
                if (locManager == null)
                {
                    return IntegrationState.ToString();
                }
                // A transaction with no mission ID or no mission state counts as active. Otherwise
                // the mission state picks the label.
                return Mission_Id == null || MissionState == null
                    ? locManager.GetLocalizedString("mission.State.Active")
                    : GetTransactionStateStrFromMissionState(locManager);
            }
        }

        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public object StateColor
        {
            get
            {
                // Uses the same conditions as StateStyle: unlinked or not-read-only missions get
                // the first color, rejected missions the second, and every other state the third.
                if ((Mission_Id == null && MissionState == null) || Constants.NotReadOnlyMissionStates.Contains(MissionState.Value)) return "#2952CC";
                if (MissionState != null && MissionState == Model.MissionState.Rejected) return "#2F455C";
                return "#C49F1D"; //when mission is waiting validation or done
            }
        }

        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public object InvoiceStateColor
        {
            get
            {
                // A mission state takes priority over the invoice state only for missions whose
                // type is not Default.
                if (MissionState != null && MissionType != Model.MissionType.Default)
                {
                    switch (MissionState)
                    {
                        // An active mission with no current validator matches none of these cases,
                        // so it falls through to the invoice-state switch below.
                        case Model.MissionState.Active when CurrentValidatorId != null:
                            return "#10A36E";
                        case Model.MissionState.Submitted:
                            return "#C49F1D";
                        case Model.MissionState.Refused:
                            return "#D23F3F";
                        case Model.MissionState.Done:
                            return "#2F455C";
                    }
                }

                switch (InvoiceState)
                {
                    case Model.InvoiceState.Uploading:
                    case Model.InvoiceState.Uploaded:
                    case Model.InvoiceState.Ready:
                        return "#2952CC";
                    case Model.InvoiceState.Validated:
                        return "#10A36E";
                    case Model.InvoiceState.ValidatedByAccountant:
                        return "#2F455C";
                    case Model.InvoiceState.Rejected:
                        return "#D23F3F";
                    default:
                        // A null or unlisted invoice state gives an empty string, not a color.
                        return String.Empty;
                }
            }
        }

        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public StateStyle StateStyle
        {
            get
            {
                // Uses the same three conditions as StateColor, returning StateStyle objects
                // instead of color strings.
                if ((Mission_Id == null && MissionState == null) || Constants.NotReadOnlyMissionStates.Contains(MissionState.Value)) return StateStyle.GetStateStyleByColor("blue");
                if (MissionState != null && MissionState == Model.MissionState.Rejected) return StateStyle.GetStateStyleByColor("grey");
                return StateStyle.GetStateStyleByColor("yellow");
            }
        }

        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public StateStyle InvoiceStateStyle
        {
            get
            {
                // Same mission-first priority as InvoiceStateColor: only non-Default mission types
                // with a mission state can override the invoice-based style.
                if (MissionState != null && MissionType != Model.MissionType.Default)
                {
                    switch (MissionState)
                    {
                        case Model.MissionState.Active when CurrentValidatorId != null:
                            return StateStyle.GetStateStyleByColor("green");
                        case Model.MissionState.Submitted:
                            return StateStyle.GetStateStyleByColor("yellow");
                        case Model.MissionState.Refused:
                            return StateStyle.GetStateStyleByColor("red");
                        case Model.MissionState.Done:
                            return StateStyle.GetStateStyleByColor("grey");
                    }
                }

                switch (InvoiceState)
                {
                    case Model.InvoiceState.Ready:
                        return StateStyle.GetStateStyleByColor("blue");
                    case Model.InvoiceState.Validated:
                        return StateStyle.GetStateStyleByColor("green");
                    case Model.InvoiceState.Uploading:
                    case Model.InvoiceState.Uploaded:
                    case Model.InvoiceState.ValidatedByAccountant:
                        return StateStyle.GetStateStyleByColor("grey");
                    case Model.InvoiceState.Rejected:
                        return StateStyle.GetStateStyleByColor("red");
                    default:
                        // Unlike InvoiceStateColor, a null or unlisted invoice state still gets a
                        // style here.
                        return StateStyle.GetStateStyleByColor("grey");
                }
            }
        }

        /// <summary>
        /// Neither the constructor nor any getter sets this, so it stays null unless a caller
        /// assigns it. It is sent in JSON but not stored in SQLite.
        /// </summary>
        [IgnoreAttribute]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public string RejectionMessage { get; set; }

        /// <summary>
        /// Copied from the payment authorization when one is given. It is not stored or serialized.
        /// </summary>
        [IgnoreAttribute]
        [JsonIgnore]
        public ErrorStatus? PaymentErrorStatus { get; set; }

        [DataMember]
        public CardType? PaymentCardType { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string PaymentStateStr
        {
            get
            {
                // With no manager the raw localization key is returned, which may be null for an
                // unlisted state.
                var locManager = GetLocalizationManager(locContext);
                if (locManager == null)
                {
                    return PaymentState.ToFriendlyString();
                }
                // With a manager, a null PaymentState gives null instead of an attempt to localize
                // a null key.
                return PaymentState.HasValue
                    ? locManager.GetLocalizedString(PaymentState.ToFriendlyString())
                    : null;
            }
        }

        /// <summary>
        /// Null whenever PaymentState is null or not one of the cases GetStateStyle maps.
        /// </summary>
        [DataMember]
        public StateStyle PaymentStateStyle => PaymentState.GetStateStyle();

        [DataMember]
        [ExportableProperty(
            groupKey: "GenExport.Transaction.Source",
            order: 27,
            platforms: PlatformTypes.Backend | PlatformTypes.Web)]
        public string TransactionSourceStr
        {
            get
            {
                // The key uses the enum member name, for example
                // "transaction.source.BrateraCard". Renaming an enum member changes the key.
                // Without a manager, the raw key is returned.
                var key = "transaction.source." + TransactionSource;
                var locManager = GetLocalizationManager(locContext);
                return locManager == null ? key : locManager.GetLocalizedString(key);
            }
        }

        /// <summary>
        /// A card type other than Alvonor or Swan counts as a Bratera card only for fees. Everything
        /// else is external.
        /// </summary>
        private TransactionSourceEnum GetTransactionSource(PaymentInstrument paymentInstrument) =>
            paymentInstrument.PaymentCardType switch
            {
                CardType.Alvonor => TransactionSourceEnum.AlvonorVirtualCard,
                CardType.Swan => TransactionSourceEnum.BrateraCard,
                _             => Type == TransactionType.Fee ? TransactionSourceEnum.BrateraCard : TransactionSourceEnum.ExternalTransaction
            };

        /// <summary>
        /// Reads the "accountName" entry from the integration's specific settings. A null
        /// integration or null settings gives null, and a missing key leaves accountName at its
        /// initial null.
        /// </summary>
        private string GetSwanAccountName(IntegrationCompanySettingsWithLink swanIntegration)
        {
            var swanSpecificSettings = swanIntegration?.GetSpecificSettings();
            string accountName = null;
            swanSpecificSettings?.TryGetValue("accountName", out accountName);

            return accountName;
        }

        /// <summary>
        /// Only called once MissionState is known to be non-null. Not-read-only states read as
        /// Active, Rejected as Closed, and any other state as Submitted.
        /// </summary>
        private string GetTransactionStateStrFromMissionState(LocalizationManager locManager) =>
            Constants.NotReadOnlyMissionStates.Contains(MissionState.Value)
                ? locManager.GetLocalizedString("mission.State.Active")
                : MissionState == Model.MissionState.Rejected
                    ? locManager.GetLocalizedString("mission.State.Closed")
                    : locManager.GetLocalizedString("mission.State.Submitted");
        
        /// <summary>
        /// ViewModel.Current wins over locContext whenever it exists, so in that case the passed
        /// context is not consulted. Null is returned only when both are absent.
        /// </summary>
        private static LocalizationManager GetLocalizationManager(LocContext locContext)
        {
            if (ViewModel.Current != null)
            {
                return ViewModel.Current.Localization;
            }

            if (locContext != null)
            {
                return LocalizationManager.GetLocalizationManager(locContext);
            }
            return null;
        }

        /// <summary>
        /// A null amount is formatted as zero. An explicit culture overrides the user's language.
        /// The invariant culture is used only to join the number, a space and the currency code.
        /// </summary>
        private string GetFormattedValueInCurrencyWithCurrencyStr(string currency, decimal? valueInCurrency, CultureInfo cultureInfo = null)
        {
            var valueWithoutCurrencyStr = valueInCurrency.GetValueOrDefault().ToString(format: ViewModel.GetCurrencyFormatPattern(currency), provider: cultureInfo ?? BaseLocalizedResourceManager.GetCultureInfo(locContext?.UserLanguage));
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", valueWithoutCurrencyStr, currency);
        }

        /// <summary>
        /// A null object gives null. An object whose Id equals Guid.Empty gives null only on fee
        /// transactions; any other transaction keeps the Id as is.
        /// </summary>
        private Guid? GetAdjustedId(IWithId objectWithId)
            => objectWithId == null
                ? (Guid?) null
                : objectWithId.Id != Guid.Empty || Type != TransactionType.Fee
                    ? objectWithId.Id
                    : null;
        /// <summary>
        /// Follows the same rule as GetAdjustedId but returns the mission's State, so a fee with an
        /// empty mission Id gets neither Mission_Id nor MissionState.
        /// </summary>
        private MissionState? GetMissionState(Mission mission)
            => mission == null
                ? (MissionState?) null
                : mission.Id != Guid.Empty || Type != TransactionType.Fee
                    ? mission.State
                    : null;
    }

    public static class TransactionExtensions
    {
        /// <summary>
        /// Returns localization keys, not display text. PaymentStateStr passes them to the
        /// localization manager or returns them raw. Pending and Temporary share one key, and null
        /// or any unlisted state gives null.
        /// </summary>
        public static string ToFriendlyString(this PaymentState? paymentState)
        {
            if (paymentState == null)
            {
                return null;
            }

            switch (paymentState)
            {
                case PaymentState.Cleared:
                    return "transaction.State.Validated";
                case PaymentState.Pending:
                case PaymentState.Temporary:
                    return "transaction.State.Pending";
                case PaymentState.Rejected:
                    return "transaction.State.Failed";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps the same cases as ToFriendlyString to green, yellow and red styles. Null or any
        /// unlisted state gives null.
        /// </summary>
        public static StateStyle GetStateStyle(this PaymentState? paymentState)
        {
            if (paymentState == null)
            {
                return null;
            }

            switch (paymentState)
            {
                case PaymentState.Cleared:
                    return StateStyle.GetStateStyleByColor("green");
                case PaymentState.Pending:
                case PaymentState.Temporary:
                    return StateStyle.GetStateStyleByColor("yellow");
                case PaymentState.Rejected:
                    return StateStyle.GetStateStyleByColor("red");
                default:
                    return null;
            }
        }
    }
}
