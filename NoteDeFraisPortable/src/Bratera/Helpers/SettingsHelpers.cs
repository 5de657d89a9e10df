/*
 * Turns company, user and partner configuration settings, each held as a string-to-string
 * dictionary, into typed values: booleans, enums, numbers, dates, GUIDs, lists and objects
 * deserialized from stored text. Most readers share one shape: a null dictionary or a missing key
 * yields a fixed default, and a present value is compared case-insensitively with true or parsed.
 * The two HasSetting overloads centralise the boolean case, but they treat an empty stored value
 * differently. The legal storage helpers decode one setting into a map from destination to country
 * list and then pick a destination for a country. SetLegalStorageDestinationConfig,
 * SetDefaultExportFormatForCompaniesToPartnerSettings and GetUpdatedEdocConfigurationSettings
 * write into the dictionary they receive, while the override and subsidiary helpers combine
 * several dictionaries into one view.
 */
using Bratera.Foundations.DotNetExtensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bratera.Service.Common;
using static NoteDeFraisPortable.Constants;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using Bratera.Service.Common.Model.Mileages;

namespace Bratera.Helpers
{
    public static partial class SettingsHelpers
    {
        /// <summary>
        /// Fixed key list exposed to callers; HasSubscription and HasAdvances each also have their
        /// own reader further down, and those readers default differently when the key is absent
        /// (the string HasSetting overload for the first, false for the second).
        /// </summary>
        public static readonly string[] CommonUserAndCompanySettings =
        {
            "HasSubscription",
            "HasAdvances"
        };

        /// <summary>
        /// Every key in this list has a matching case in GetCommonPartnerAndCompanySettingValue,
        /// which renders it as a string; a key added here without a case there comes back from that
        /// method as "False".
        /// </summary>
        public static readonly string[] CommonPartnerAndCompanySettings =
        {
            "AdminCanArchive",
            "HasFraudDetection",
            "CanAddProPaymentInstrument",
            "HasLegalStorage",
            "HasAllowEmailsIfNotProd",
            "CompaniesHaveBIReports",
            "CompaniesHaveReferral",
            "CompanyTheme",
            "CanViewEmployeePaymentInstruments"
        };

        /// <summary>
        /// Both keys in this list are read by CollaboratorCanAddClient and
        /// HasCollabCanAddOrUpdateCategories, which return true when the key is absent from the
        /// partner dictionary.
        /// </summary>
        public static readonly string[] CommonPartnerAndPartnerUserSettings =
        {
            "CollaboratorCanAddClient",
            "CollabCanAddOrUpdateCategories"
        };

        /// <summary>
        /// OverrideCompanyConfigurationSettingsWithUserConfiguration copies these keys from the
        /// user dictionary even when the company dictionary lacks them; any other key that only the
        /// user dictionary has is left out of the merged result.
        /// </summary>
        public static readonly List<string> configurationSettingsNeededByUserConfig = new List<string>()
        {
            "CanUpdateValueInCurrency"
        };

        /// <summary>
        /// User-level payment keys, read here by HasVirtualPayment, GetUserCardType,
        /// CanSeeBudgetsMenu, CanSeeBrateraCardAccountMenu, CanSeeBrateraCardMenu and
        /// GetMultiApprovedBudgets; HasVirtualPayment also appears in the company list below.
        /// </summary>
        public static readonly string[] PaymentSpecificUserSettings =
        {
            "HasVirtualPayment",
            "UserCardType",
            "CanSeeBudgetsMenu",
            "CanSeeBrateraCardAccountMenu",
            "CanSeeBrateraCardMenu",
            "MultiApprovedBudgets"
        };

        /// <summary>
        /// Company-level payment keys; HasVirtualPayment, HasVirtualCards,
        /// CanNotDeleteInvoiceWithTransactions and ShouldDisplayTransaction read them.
        /// </summary>
        public static readonly string[] PaymentSpecificCompanySettings =
        {
            "HasVirtualPayment",
            "CanNotDeleteInvoiceWithTransactions",
            "ShouldDisplayTransaction"
        };

        /// <summary>
        /// Maps the five overseas codes listed below to FR so that they compare equal to France,
        /// for example when GetCategoryFieldState checks whether a merchant is foreign to the
        /// accounting country.
        /// </summary>
        public static string GetCountryCodeFromInvoiceMerchantOverseasCountry(string invoiceMerchantCountry)
        {
            // The upper-casing is used only for matching: an input that matches no case is
            // returned exactly as given, so "es" stays lowercase, and null stays null because the
            // null-conditional sends the switch to default.
            switch (invoiceMerchantCountry?.ToUpperInvariant())
            {
                // DROM/COM 
                case "GP": // Guadeloupe
                case "RE": // Réunion
                case "YT": // Mayotte
                case "GF": // Guyane Française
                case "MQ": // Martinique
                    return "FR"; // map to France
                default:
                    return invoiceMerchantCountry;
            }
        }

        /// <summary>
        /// Parses InvoiceHasProjectField into InvoiceProjectType, ignoring case, so a value that
        /// differs from a member name only in casing still matches; Enum.TryParse also accepts a
        /// numeric string. A null dictionary, a missing, empty or unparseable value all give None,
        /// which HasProjects reads as no project field.
        /// </summary>
        public static InvoiceProjectType GetProjectTypeFromCompanyConfig(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("InvoiceHasProjectField", out var invoiceHasProjectFieldSetting)
                && !string.IsNullOrEmpty(invoiceHasProjectFieldSetting)
                && Enum.TryParse(invoiceHasProjectFieldSetting, true, out InvoiceProjectType projectType))
            {
                return projectType;
            }
            return InvoiceProjectType.None;
        }

        /// <summary>
        /// Returns null when the dictionary is null or empty, the key is missing or the value is
        /// blank; otherwise it hands the text to FromSerializedString. There is no try/catch here,
        /// unlike GetSettingAsListString, so the deserializer's handling of bad text decides what
        /// reaches the caller.
        /// </summary>
        public static AutoExportConfigurations GetAutoExportConfigurations(Dictionary<string, string> companySettings)
        {
            if (!companySettings.IsNullOrEmpty()
                && companySettings.TryGetValue("AutoExportConfigurations", out var rawAutoExportAttributes)
                && !string.IsNullOrWhiteSpace(rawAutoExportAttributes))
            {
                return rawAutoExportAttributes.FromSerializedString<AutoExportConfigurations>();
            }
            return null;
        }

        /// <summary>
        /// Extension-method twin of GetAutoExportConfigurations for the
        /// ExpensesInTheFutureConfigurations key, with the same null and blank rules and no
        /// exception handling.
        /// </summary>
        public static ExpensesInTheFutureConfigurations GetExpensesInTheFutureConfigurations(this Dictionary<string, string> companySettings)
        {
            if (!companySettings.IsNullOrEmpty()
                && companySettings.TryGetValue("ExpensesInTheFutureConfigurations", out var rawExpensesInTheFutureConfigurations)
                && !string.IsNullOrWhiteSpace(rawExpensesInTheFutureConfigurations))
            {
                return rawExpensesInTheFutureConfigurations.FromSerializedString<ExpensesInTheFutureConfigurations>();
            }
            return null;
        }

        /// <summary>
        /// Only the word true, in any casing, enables virtual payment; "1", "yes", a blank value, a
        /// missing key or a null dictionary all give false. HasVirtualCards reads the same key
        /// through the bool HasSetting overload and gives the same answers.
        /// </summary>
        public static bool HasVirtualPayment(Dictionary<string, string> companyOrUserSettings)
        {
            if (companyOrUserSettings == null)
            {
                return false;
            }

            if (!companyOrUserSettings.TryGetValue("HasVirtualPayment", out var hasVirtualPaymentConfig))
            {
                return false;
            }

            return !string.IsNullOrWhiteSpace(hasVirtualPaymentConfig) && hasVirtualPaymentConfig.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unlike GetProjectTypeFromCompanyConfig this parse is case-sensitive, so a value whose
        /// casing differs from the CardType member name returns null; a numeric string still parses
        /// to that number.
        /// </summary>
        public static CardType? GetUserCardType(Dictionary<string, string> userSettings)
        {
            if (userSettings != null
                && userSettings.TryGetValue("UserCardType", out var userCardTypeConfig)
                && Enum.TryParse(userCardTypeConfig, out CardType cardType))
            {
                return cardType;
            }
            return null;
        }

        /// <summary>
        /// Returns null instead of false when the key is missing or not a boolean, so callers can
        /// tell an unset flag from an explicit false; bool.TryParse accepts True and False in any
        /// casing and ignores surrounding whitespace.
        /// </summary>
        public static bool? GetMultiApprovedBudgets(Dictionary<string, string> userSettings)
        {
            if (userSettings != null
                && userSettings.TryGetValue("MultiApprovedBudgets", out var multiApprovedBudgetsConfig)
                && bool.TryParse(multiApprovedBudgetsConfig, out var multiApprovedBudgets))
            {
                return multiApprovedBudgets;
            }
            return null;
        }

        /// <summary>
        /// Parses with the invariant culture; AssumeUniversal reads a value without an offset as
        /// UTC and AdjustToUniversal converts a value with one, so a successful result has Kind
        /// Utc. A missing key, unparseable text or a null dictionary gives null.
        /// </summary>
        public static DateTime? GetCardFirstLoginDate(Dictionary<string, string> userSettings)
        {
            if (userSettings != null
                && userSettings.TryGetValue("CardFirstLoginDate", out var cardFirstLoginDateSetting)
                && DateTime.TryParse(cardFirstLoginDateSetting, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var cardFirstLoginDate))
            {
                return cardFirstLoginDate;
            }
            return null;
        }

        /// <summary>
        /// Fixed-key shortcut over HasDateToExtractFromSetting for
        /// OldestMissionChangeToIncludeDate; despite the Has prefix it returns the date itself, or
        /// defaultValue when the setting cannot be read.
        /// </summary>
        public static DateTime? HasFirstDayToExportOldMission(Dictionary<string, string> companySettings, DateTime? defaultValue)
            => HasDateToExtractFromSetting(companySettings, "OldestMissionChangeToIncludeDate", defaultValue);

        /// <summary>
        /// Accepts only the exact layout of a four-digit year, month and day, a literal T, then
        /// hours, minutes and seconds, with no fraction or offset; the time is read as UTC. Any
        /// other text, a missing key or a null dictionary returns defaultValue, which is null when
        /// the caller omits it.
        /// </summary>
        public static DateTime? HasDateToExtractFromSetting(Dictionary<string, string> companySettings, string dateKeyToExtractFromSetting, DateTime? defaultValue = default(DateTime?))
        {
            if (companySettings != null
                && companySettings.TryGetValue(dateKeyToExtractFromSetting, out var strOldestMissionChangeToIncludeDate)
                && DateTime.TryParseExact(strOldestMissionChangeToIncludeDate, @"yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var oldestMissionChangeToIncludeDate))
                return oldestMissionChangeToIncludeDate;

            return defaultValue;
        }

        /// <summary>
        /// Precedence is the recorded last auto-export date, then OldestMissionChangeToIncludeDate,
        /// then defaultValue; since defaultValue is a non-nullable DateTime, the result is never
        /// null.
        /// </summary>
        public static DateTime? GetAutoExportFirstDayToExportOldMission(DateTime? lastAutoExportDate, Dictionary<string, string> companySettings, DateTime defaultValue)
        {
            if (lastAutoExportDate != null)
                return lastAutoExportDate;

            return HasFirstDayToExportOldMission(companySettings, defaultValue);
        }

        /// <summary>
        /// Keeps the setting's date only when it is strictly later than defaultValue, so the
        /// setting can move the start forward but never back. When defaultValue is null the lifted
        /// comparison is false, so null is returned even if the setting holds a valid date.
        /// </summary>
        public static DateTime? GetAutoExportFirstDate(string dateKeyToExtractFromSetting, Dictionary<string, string> companySettings, DateTime? defaultValue)
        {
            var dateToUse = HasDateToExtractFromSetting(companySettings, dateKeyToExtractFromSetting, defaultValue);

            if (dateToUse != null
                && dateToUse > defaultValue)
                return dateToUse;

            return defaultValue;
        }

        /// <summary>
        /// A value that bool.TryParse rejects, such as "yes", also yields true, because only a
        /// successful parse replaces the default.
        /// </summary>
        public static bool GetReimbursableDefaultValue(this Dictionary<string, string> userSettings)
        {
            // Return transaction reimbursable value ('ToReimburse' setting) or true if the value doesn't exists.
            if (userSettings != null
                && userSettings.TryGetValue("ToReimburse", out var toReimburseStr)
                && bool.TryParse(toReimburseStr, out var toReimburse))
            {
                return toReimburse;
            }

            return true;
        }

        /// <summary>
        /// Uses the bool HasSetting overload with true, so a null or empty dictionary, a missing
        /// key or an empty value all give true; any other value gives true only when it equals True
        /// in any casing.
        /// </summary>
        public static bool GetAutoCropUserValue(this Dictionary<string, string> userSettings)
            => HasSetting(userSettings, "AutoCrop", true);

        /// <summary>
        /// Both payment-instrument getters return the raw stored string, or null, without checking
        /// that it is a valid identifier.
        /// </summary>
        public static string GetDefaultPersonalPaymentInstrumentId(this Dictionary<string, string> userSettings) =>
            GetSettingValue(userSettings, "DefaultPersonalPaymentInstrumentId");

        public static string GetDefaultProfessionalPaymentInstrumentId(this Dictionary<string, string> userSettings) =>
            GetSettingValue(userSettings, "DefaultProfessionalPaymentInstrumentId");

        /// <summary>
        /// The null-conditional skips the lookup on a null dictionary, and TryGetValue sets value
        /// to null on a missing key, so both cases return null; a stored null also comes back as
        /// null.
        /// </summary>
        public static string GetSettingValue(Dictionary<string, string> settings, string settingKey)
        {
            string value = null;
            settings?.TryGetValue(settingKey, out value);
            return value;
        }

        #region CompanyConfigurationKeyExtractor

        /// <summary>
        /// True for any project type other than None, including one parsed from a numeric string.
        /// </summary>
        public static bool HasProjects(this Dictionary<string, string> companySettings)
        {
            var projectType = GetProjectTypeFromCompanyConfig(companySettings);
            return projectType != InvoiceProjectType.None;
        }

        /// <summary>
        /// String overload. When the dictionary is null or lacks the key, the SettingsDefaultValue
        /// table from Constants decides first; without an entry there, the result is true when
        /// settingValue is null, empty or True. When the key is present, an empty stored value
        /// counts as true, otherwise it must equal settingValue, or True when settingValue is null,
        /// ignoring case. Example: a stored "" gives true, a stored "False" gives false, and a
        /// missing key with no table entry gives true.
        /// </summary>
        public static bool HasSetting(this Dictionary<string, string> companySettings, string settingKey, string settingValue = null)
        {
            if (companySettings == null
                || !companySettings.TryGetValue(settingKey, out var configurationStr))
            {
                // The table entry overrides settingValue entirely, so for keys listed in
                // SettingsDefaultValue the caller's expected value has no effect when the key is
                // absent.
                if (SettingsDefaultValue.TryGetValue(settingKey, out var defaultValue))
                {
                    return defaultValue;
                }
                return string.IsNullOrEmpty(settingValue)
                    || settingValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            if (settingValue != null)
            {
                return string.IsNullOrEmpty(configurationStr)
                    || configurationStr.Equals(settingValue, StringComparison.OrdinalIgnoreCase);
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Bool overload. Unlike the string overload, an empty stored value falls back to
        /// defaultValue instead of counting as true, and SettingsDefaultValue is not consulted.
        /// Only a non-empty value is compared with True, so "yes" or "1" give false. Callers choose
        /// this overload by passing a bool third argument; with two arguments the string overload
        /// is used.
        /// </summary>
        public static bool HasSetting(this Dictionary<string, string> settings, string setting, bool defaultValue)
        {
            if (!settings.IsNullOrEmpty()
                 && settings.TryGetValue(setting, out var configurationStr)
                 && !string.IsNullOrEmpty(configurationStr))
            {
                return configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            return defaultValue;
        }

        /// <summary>
        /// A missing key or null dictionary means the reimbursable field applies, so the result is
        /// true; a present empty value also counts as true, and any other value must be true in any
        /// casing. HasBillable, CanManagerExportToAccountant, CanAutoExportToAccountant and
        /// HasCollectorsAccess follow the same rule for their own keys.
        /// </summary>
        public static bool HasReimbursable(this Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasReimbursableField", out var configurationStr))
            {
                return true;
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The TryParse result is ignored: on failure the out value becomes 0, which the last check
        /// reads as no increase. Example: "15" returns true with 15, while "abc", "" or "0" return
        /// false with 0, and "-5" returns true with -5.
        /// </summary>
        public static bool HasMileageIncreaseForElectricalCarConstant(Dictionary<string, string> companySettings, out int mobileMileageIncrease)
        {
            mobileMileageIncrease = 0;
            var configurationStr = string.Empty;
            var keyExists = companySettings.TryGetValue("ElectricalMileageIncrease", out configurationStr);

            if (keyExists == false)
            {
                return false;
            }

            int.TryParse(configurationStr, out mobileMileageIncrease);

            return string.IsNullOrEmpty(configurationStr) == false && mobileMileageIncrease != 0;
        }

        public static bool HasBillable(this Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasBillableToClientField", out var configurationStr))
            {
                return true;
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Stricter than HasInvoicesCalendar: an empty or whitespace value gives false here, and
        /// only true in any casing enables the PIN code.
        /// </summary>
        public static bool HasPinCode(Dictionary<string, string> companySettings)
        {
            if (companySettings.IsNullOrEmpty()
                || !companySettings.TryGetValue("HasPinCode", out var configurationStr))
            {
                return false;
            }

            return !string.IsNullOrWhiteSpace(configurationStr)
                   && bool.TrueString.Equals(configurationStr, StringComparison.OrdinalIgnoreCase);
        }

        public static bool CanManagerExportToAccountant(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("ManagerCanExportToAccountant", out var configurationStr))
            {
                return true;
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasCoworker(Dictionary<string, string> companySettings)
        {
            return true;
        }

        /// <summary>
        /// Opt-in flag: a missing key gives false, but a present empty value counts as true.
        /// </summary>
        public static bool HasInvoicesCalendar(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasInvoicesCalendar", out var configurationStr))
            {
                return false;
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares ContractType with DayPackage ignoring case; a null from GetContractType
        /// compares unequal, so an unset contract type gives false.
        /// </summary>
        public static bool IsDayPackageContractType(Dictionary<string, string> userSettings)
        {
            var contractType = GetContractType(userSettings);
            return "DayPackage".Equals(contractType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the stored string unchanged, an empty one included; null only for a null
        /// dictionary or a missing key.
        /// </summary>
        public static string GetContractType(Dictionary<string, string> userSettings)
        {
            if (userSettings == null
                || !userSettings.TryGetValue("ContractType", out var contractType))
            {
                return null;
            }
            return contractType;
        }

        /// <summary>
        /// Splits on semicolons without trimming and drops only exact repeats, so "a;b;a" gives a
        /// and b while "a" and " a" stay distinct. A blank value, a missing key or an empty
        /// dictionary gives null rather than an empty array.
        /// </summary>
        public static string[] GetReceipientOrCcEmails(Dictionary<string, string> companySettings, string settingName)
        {
            if (companySettings.IsNullOrEmpty()
                || !companySettings.TryGetValue(settingName, out var mailingListValue))
            {
                return null;
            }

            return !string.IsNullOrWhiteSpace(mailingListValue)
                   ? mailingListValue.Split(';').Distinct().ToArray()
                   : null;
        }

        /// <summary>
        /// An active invoices calendar forces true before IsCalendarAsDefaultView is read;
        /// otherwise a missing key gives false and a present empty value counts as true.
        /// </summary>
        public static bool IsCalendarAsDefaultView(Dictionary<string, string> companySettings)
        {
            if (companySettings == null)
            {
                return false;
            }

            if (HasInvoicesCalendar(companySettings))
                return true;

            if (!companySettings.TryGetValue("IsCalendarAsDefaultView", out var isCalendarAsDefaultView))
            {
                return false;
            }
            return string.IsNullOrEmpty(isCalendarAsDefaultView)
                || isCalendarAsDefaultView.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static bool CanAutoExportToAccountant(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("AutoExportToAccountant", out var configurationStr))
            {
                return true;
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A missing key gives false and a present empty value counts as true;
        /// GetCategoryFieldState uses this flag to hide the InvoiceVAT field for merchants outside
        /// the accounting country.
        /// </summary>
        public static bool ShouldHideVatForForeignCountries(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HideForeignVat", out var configurationStr))
            {
                return false;
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns whether the configuration setting 'AccountingCountryIsUserLocalCountry' is true
        /// AccountingCountryIsUserLocalCountry false -> Defines user legal country by the company country (Portugal, Spain, etc.)
        /// AccountingCountryIsUserLocalCountry true -> Defines user legal country by his own shelter location (France, Germany, etc.)
        /// </summary>
        /// <param name="companySettings">the current company settings</param>
        public static bool AccountingCountryIsUserLocalCountry(Dictionary<string, string> companySettings)
        {
            // Only a null dictionary or a missing key gives the true default; a present value must
            // equal True in any casing, so here an empty value means false.
            if (companySettings != null
                && companySettings.TryGetValue("AccountingCountryIsUserLocalCountry", out var configurationStr))
            {
                return configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }

            return true;
        }

        /// <summary>
        /// AccountingCountryIsUserLocalCountry false -> Defines user legal country by the company country (Portugal, Spain, etc.)
        /// AccountingCountryIsUserLocalCountry true -> Defines user legal country by his own shelter location (France, Germany, etc.)
        /// </summary>
        /// <param name="companySettings">the current company settings</param>
        /// <param name="userLocalCountry">the current user country code</param>
        /// <param name="companyCountryCode">the current company country code</param>
        public static string GetAccountingCountryCode(this Dictionary<string, string> companySettings, string userLocalCountry, string companyCountryCode)
        {
            // Example: with the setting missing and a user country of "DE", "DE" is returned; with
            // the setting False, or with a blank user country, the company code is returned
            // instead.
            if (AccountingCountryIsUserLocalCountry(companySettings)
                && !string.IsNullOrWhiteSpace(userLocalCountry))
            {
                return userLocalCountry;
            }
            return companyCountryCode;
        }

        /// <summary>
        /// Opt-in like HasInvoicesCalendar: a missing key gives false, a present empty value gives
        /// true.
        /// </summary>
        public static bool HasMissionBudget(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasMissionBudgetField", out var configurationStr))
            {
                return false;
            }
            return string.IsNullOrEmpty(configurationStr)
                || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Here a present empty value means false: only true in any casing enables the flag, and a
        /// missing key or null dictionary gives false. HasCategoriesByProjects and many later
        /// readers follow this same rule.
        /// </summary>
        public static bool HasAccountingPeriod(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasAccountingPeriod", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool HasCategoriesByProjects(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasCategoriesByProjects", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool HasCollectorsAccess(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasCollectorsAccess", out var configurationStr))
            {
                return true;
            }
            return string.IsNullOrEmpty(configurationStr)
                   || configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads the partner-level HasLegalStorage key instead of the company key
        /// HasCDCConfiguration, decodes it with GetLegalStorageConfig and checks for any of the
        /// four CDC destinations, whatever countries they list.
        /// </summary>
        public static bool PartnerHasCDCConfiguration(Dictionary<string, string> partnerSettings)
        {
            var destinationDic = GetLegalStorageConfig(partnerSettings, "HasLegalStorage");
            return !destinationDic.IsNullOrEmpty() && (
                    destinationDic.ContainsKey(LegalStorageDestination.CDC6Years) ||
                    destinationDic.ContainsKey(LegalStorageDestination.CDC10Years) ||
                    destinationDic.ContainsKey(LegalStorageDestination.CDC10YearsDE) ||
                    destinationDic.ContainsKey(LegalStorageDestination.CDC_EDF));
        }

        /// <summary>
        /// Partner twin of HasEdocConfiguration; config is assigned even when false is returned,
        /// and it is null when the setting is absent, blank or false.
        /// </summary>
        public static bool PartnerHasEdocConfiguration(Dictionary<string, string> partnerSettings, out Dictionary<LegalStorageDestination, string> config)
        {
            config = GetLegalStorageConfig(partnerSettings, "HasLegalStorage");
            return !config.IsNullOrEmpty()  && config.ContainsKey(LegalStorageDestination.Edoc);
        }

        /// <summary>
        /// True when the company's decoded map holds either internal retention destination,
        /// whatever countries they list.
        /// </summary>
        public static bool HasBrateraLegalStorageConfiguration(Dictionary<string, string> companySettings)
        {
            var destinationDic = GetLegalStorageConfig(companySettings);
            return !destinationDic.IsNullOrEmpty() && (
                    destinationDic.ContainsKey(LegalStorageDestination.BrateraInternal10Years) ||
                    destinationDic.ContainsKey(LegalStorageDestination.BrateraInternal11Years));
        }

        /// <summary>
        /// Company twin of PartnerHasCDCConfiguration; because GetLegalStorageConfig decodes a bare
        /// "true" as CDC6Years, that value alone already counts as a CDC configuration.
        /// </summary>
        public static bool HasCDCConfiguration(Dictionary<string, string> companySettings)
        {
            var destinationDic = GetLegalStorageConfig(companySettings);
            return !destinationDic.IsNullOrEmpty() && (
                    destinationDic.ContainsKey(LegalStorageDestination.CDC6Years) ||
                    destinationDic.ContainsKey(LegalStorageDestination.CDC10Years) ||
                    destinationDic.ContainsKey(LegalStorageDestination.CDC10YearsDE) ||
                    destinationDic.ContainsKey(LegalStorageDestination.CDC_EDF));
        }

        /// <summary>
        /// config receives the decoded map in every case, so callers can reuse it without decoding
        /// the setting again; it is null when the setting is absent, blank or false.
        /// </summary>
        public static bool HasEdocConfiguration(Dictionary<string, string> companySettings, out Dictionary<LegalStorageDestination, string> config)
        {
            config = GetLegalStorageConfig(companySettings);

            return !config.IsNullOrEmpty() && config.ContainsKey(LegalStorageDestination.Edoc);
        }

        /// <summary>
        /// Classifies a change across three storage flags: Add when none was on and at least one is
        /// on now, Delete when at least one was on and none is now, Update otherwise. Update
        /// therefore also covers all flags off before and after. Example: cdc going from true to
        /// false while edoc goes from false to true gives Update.
        /// </summary>
        public static AddOrUpdateOrDeleteOperationType GetLegalStorageOperationType(
            bool cdcOldValue, bool cdcNewValue, bool brateraInternalOldValue, bool brateraInternalNewValue, bool edocOldValue, bool edocNewValue)
        {
            if (!cdcOldValue
                && !brateraInternalOldValue
                && !edocOldValue
                && (cdcNewValue || brateraInternalNewValue || edocNewValue))
            {
                return AddOrUpdateOrDeleteOperationType.Add;
            }

            if ((cdcOldValue || brateraInternalOldValue || edocOldValue)
                && !cdcNewValue
                && !brateraInternalNewValue
                && !edocNewValue)
            {
                return AddOrUpdateOrDeleteOperationType.Delete;
            }
            
            return AddOrUpdateOrDeleteOperationType.Update;
        }

        public static bool IsVehicleRegistrationCertificateMandatory(this Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("IsVehicleRegistrationCertificateMandatory", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// true.ToString() is "True", and the comparison ignores case, so this matches the literal
        /// true used elsewhere; a present empty value gives false.
        /// </summary>
        public static bool HasAdvances(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasAdvances", out var configurationStr))
            {
                return configurationStr.Equals(true.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Returns the stored integer without any range check; a missing key or a non-numeric value
        /// gives 0.
        /// </summary>
        public static int CanHideDataSettingValue(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("CanHideData", out var confValue)
                && int.TryParse(confValue, out var dataSettingHide))
            {
                return dataSettingHide;
            }
            return 0;
        }

        /// <summary>
        /// Checks only that the key exists; its value, even False or empty, does not matter.
        /// </summary>
        public static bool HasAdvancesSettingExists(Dictionary<string, string> companySettings)
        {
            return companySettings != null && companySettings.ContainsKey("HasAdvances");
        }

        /// <summary>
        /// Extension reader; a present value must equal True in any casing, and a missing key gives
        /// false.
        /// </summary>
        public static bool HasManualConsumptionAdvance(this Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasManualConsumptionAdvance", out var confValue))
            {
                return confValue.Equals(true.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// This group of readers uses the bool HasSetting overload with false, so a missing key or
        /// an empty value gives false and any other value must equal True.
        /// </summary>
        public static bool HasBookings(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasBookings", false);
        }

        public static bool CanChangeCFVandProjectStructure(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "CanChangeCFVandProjectStructure", false);
        }

        public static bool CanAdminEditVirtualCards(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "AdminCanEditVCards", false);
        }

        public static bool CanValidatorEditVirtualCards(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ValidatorCanEditVCards", false);
        }

        public static bool ShowExtraDataOnWebPlatform(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ShowExtraDataOnWebPlatform", false);
        }

        /// <summary>
        /// Defaults to true, unlike its neighbours, and through the bool overload an empty value
        /// also gives true.
        /// </summary>
        public static bool CanAddMissionOrders(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "CanAddMissionOrders", true);
        }

        /// <summary>
        /// Returns null rather than 0 when the limit is missing or not an integer, so callers can
        /// tell no limit from a zero limit.
        /// </summary>
        public static int? CommercialSitesLimit(Dictionary<string, string> userSettings)
        {
            if (userSettings != null
                && userSettings.TryGetValue("CommercialSitesLimit", out var confValue)
                && int.TryParse(confValue, out var commercialSitesLimit))
            {
                return commercialSitesLimit;
            }
            return null;
        }

        /// <summary>
        /// A present value must equal True in any casing; a missing key or null dictionary gives
        /// false.
        /// </summary>
        public static bool HasMileageHomeDistance(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasMileageHomeDistance", out var confValue))
            {
                return confValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// True only when GetVatRegime resolves to SubjectToVAT, which is also its fallback, so a
        /// missing or unparseable VatRegime counts as subject to VAT.
        /// </summary>
        public static bool SubjectToVat(Dictionary<string, string> companySettings) =>
            GetVatRegime(companySettings) == VatRegimeEnum.SubjectToVAT;

        /// <summary>
        /// TryGetValue leaves vatRegime null on a missing key, which the blank check turns into
        /// SubjectToVAT; the enum parse that follows is case-sensitive.
        /// </summary>
        public static VatRegimeEnum GetVatRegime(Dictionary<string, string> companySettings)
        {
            if (companySettings != null)
            {
                companySettings.TryGetValue("VatRegime", out var vatRegime);
                if (string.IsNullOrWhiteSpace(vatRegime))
                    return VatRegimeEnum.SubjectToVAT;

                if (Enum.TryParse(vatRegime, out VatRegimeEnum vatRegimeEnum))
                    return vatRegimeEnum;
            }

            return VatRegimeEnum.SubjectToVAT;
        }

        public static bool HasWarningOnCIFNIF(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasWarningOnCIFNIF", false);
        }

        /// <summary>
        /// Reads BlockAutomaticPasswordRecovery; the method name adds Can but the key does not.
        /// </summary>
        public static bool CanBlockAutomaticPasswordRecovery(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "BlockAutomaticPasswordRecovery", false);
        }
        public static bool BlockReUsingOldPassword(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "BlockReUsingOldPassword", false);
        }

        /// <summary>
        /// A missing key, a non-numeric value or an empty dictionary gives 0; the stored number is
        /// returned without a range check.
        /// </summary>
        public static int GetMaxPasswordValidity(Dictionary<string, string> companySettings)
        {
            if (!companySettings.IsNullOrEmpty()
                && companySettings.TryGetValue("MaxPasswordValidity", out var maxPasswordValidityStr)
                && int.TryParse(maxPasswordValidityStr, out var maxPasswordValidity))
            {
                return maxPasswordValidity;
            }
            return 0;
        }

        public static bool HasWebScanner(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasWebScanner", false);
        }

        /// <summary>
        /// Same shape as GetVatRegime with All as the fallback for a missing, blank or unparseable
        /// value; the parse is case-sensitive.
        /// </summary>
        public static EmailDestinationType GetEmailDestinationTypeConfig(Dictionary<string, string> companySettings)
        {
            if (companySettings != null)
            {
                companySettings.TryGetValue("EmailDestinationType", out var emailDestinationType);
                if (string.IsNullOrWhiteSpace(emailDestinationType))
                    return EmailDestinationType.All;

                if (Enum.TryParse(emailDestinationType, out EmailDestinationType emailDestinationTypeEnum))
                    return emailDestinationTypeEnum;
            }

            return EmailDestinationType.All;
        }

        /// <summary>
        /// Returns null, not a default segment, when the value is missing, blank or matches no
        /// CompanySegmentEnum member.
        /// </summary>
        public static CompanySegmentEnum? GetCompanySegment(Dictionary<string, string> companySettings)
        {
            if (companySettings != null)
            {
                companySettings.TryGetValue("CompanySegment", out var companySegment);
                if (string.IsNullOrWhiteSpace(companySegment))
                    return null;

                if (Enum.TryParse(companySegment, out CompanySegmentEnum companySegmentValue))
                    return companySegmentValue;
            }

            return null;
        }

        /// <summary>
        /// Blank or missing ChurnConfiguration gives null before the deserializer runs; otherwise
        /// the text is deserialized into UserFeedback without exception handling here.
        /// </summary>
        public static UserFeedback GetCompanyChurnReason(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("ChurnConfiguration", out var churnConfiguration)
                || string.IsNullOrWhiteSpace(churnConfiguration))
            {
                return null;
            }

            return SerializationHelpers.FromSerializedString<UserFeedback>(churnConfiguration);
        }

        /// <summary>
        /// A missing, blank or unparseable BankAccountConfig falls back to
        /// EmployeeCanNotEditBankAccount, which EmployeeCanNotEditBankAccount compares against.
        /// </summary>
        public static BankAccountConfig GetBankAccountConfig(this Dictionary<string, string> companySettings)
        {
            if (companySettings != null)
            {
                companySettings.TryGetValue("BankAccountConfig", out var bankAccountConfig);
                if (string.IsNullOrWhiteSpace(bankAccountConfig))
                    return BankAccountConfig.EmployeeCanNotEditBankAccount;

                if (Enum.TryParse(bankAccountConfig, out BankAccountConfig bankAccountConfigEnum))
                    return bankAccountConfigEnum;
            }

            return BankAccountConfig.EmployeeCanNotEditBankAccount;
        }

        /// <summary>
        /// Returns the stored FullNameStructure text unchanged; null only when the dictionary is
        /// null or the key missing.
        /// </summary>
        public static string GetFullNameStructure(this Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("FullNameStructure", out var fullNameStructure))
            {
                return null;
            }

            return fullNameStructure;
        }

        /// <summary>
        /// Modifies configurationSettings in place. When an Edoc destination exists and its partner
        /// organisation id or collaborative space id is set, both ids are cleared and
        /// HasCDCConfiguration is rewritten as indented serialized text holding just the Edoc
        /// entry. hasEdocConfiguration reports whether Edoc was found, even when no id needed
        /// clearing. The whole dictionary is then serialized and returned, changed or not.
        /// </summary>
        public static string GetUpdatedEdocConfigurationSettings(Dictionary<string, string> configurationSettings, out bool hasEdocConfiguration)
        {
            hasEdocConfiguration = false;

            // Reset partner id for partner dashboard companies
            if (HasEdocConfiguration(configurationSettings, out var edocConfigDict))
            {
                hasEdocConfiguration = true;

                // The Edoc value is itself serialized configuration, which
                // CompanyEdocLegalStorageConfig.GetLegalStorageConfig turns into the object whose
                // ids are inspected.
                edocConfigDict.TryGetValue(LegalStorageDestination.Edoc, out var edocLegalStorageConfslocal);
                var edocLegalStorageConfDtoGlobal = NoteDeFraisPortable.WebService.CompanyEdocLegalStorageConfig.GetLegalStorageConfig(edocLegalStorageConfslocal);

                if (edocLegalStorageConfDtoGlobal.PartnerOrgId != null
                    || edocLegalStorageConfDtoGlobal.CollaborativeSpaceId != null)
                {
                    edocLegalStorageConfDtoGlobal.PartnerOrgId = null;
                    edocLegalStorageConfDtoGlobal.CollaborativeSpaceId = null;

                    edocConfigDict = new Dictionary<LegalStorageDestination, string>
                    {
                        {LegalStorageDestination.Edoc, edocLegalStorageConfDtoGlobal.ToSerializedString(serializationType: SerializationType.DotNetIndentedSerialization)}
                    };

                    configurationSettings["HasCDCConfiguration"] = edocConfigDict.ToSerializedString(serializationType: SerializationType.DotNetIndentedSerialization);
                }
            }

            return configurationSettings.ToSerializedString(serializationType: SerializationType.DotNetIndentedSerialization);
        }

        /// <summary>
        /// A missing or unparseable BankAccountTypeConfig gives All; the parse is case-sensitive.
        /// </summary>
        public static BankAccountTypeConfig GetBankAccountTypeConfig(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("BankAccountTypeConfig", out var bankAccountTypeConfig)
                && Enum.TryParse(bankAccountTypeConfig, out BankAccountTypeConfig bankAccountTypeConfigEnum))
            {
                return bankAccountTypeConfigEnum;
            }
            return BankAccountTypeConfig.All;
        }

        /// <summary>
        /// The out GUID stays null and false is returned for a missing, blank or non-GUID value;
        /// TryGetSettingByKey handles the null or empty dictionary.
        /// </summary>
        public static bool HasBankAccountCustomFieldId(Dictionary<string, string> companySettings, out Guid? bankAccountCustomFieldId)
        {
            bankAccountCustomFieldId = null;
            if (TryGetSettingByKey(companySettings, "BankAccountCustomFieldId", out var customFieldId)
                && !string.IsNullOrWhiteSpace(customFieldId)
                && Guid.TryParse(customFieldId, out var Id)
            )
            {
                bankAccountCustomFieldId = Id;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A present value must equal True in any casing; a missing key gives false.
        /// </summary>
        public static bool ShouldIgnoreUserAdditionalValidators(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("ShouldIgnoreUserAdditionalValidators", out var configValue))
            {
                return configValue.Equals(true.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool EmployeeCanNotEditBankAccount(Dictionary<string, string> companySettings)
            => GetBankAccountConfig(companySettings) == BankAccountConfig.EmployeeCanNotEditBankAccount;

        /// <summary>
        /// Writes HasCDCConfiguration into the given dictionary. A null or empty map is stored as
        /// "False", which GetLegalStorageConfig reads back as null, and a non-empty map as indented
        /// serialized text, which it deserializes.
        /// </summary>
        public static void SetLegalStorageDestinationConfig(Dictionary<string, string> partnerOrCompanySettings, Dictionary<LegalStorageDestination, string> destinationDic) =>
            partnerOrCompanySettings["HasCDCConfiguration"] =
                !destinationDic.IsNullOrEmpty()
                ? destinationDic.ToSerializedString(serializationType: SerializationType.DotNetIndentedSerialization)
                : false.ToString();

        /// <summary>
        /// Decodes HasCDCConfiguration and picks the destination for the user's local country
        /// through DoGetLegalStorageDestinationConfig.
        /// </summary>
        public static LegalStorageDestination? GetLegalStorageDestinationConfig(this Dictionary<string, string> companySettings, string userLocalCountryCode)
        {
            var destinationDic = GetLegalStorageConfig(companySettings);

            return DoGetLegalStorageDestinationConfig(userLocalCountryCode, destinationDic);
        }

        /// <summary>
        /// Scans destinations by descending enum value. The first destination with an empty country
        /// list becomes a fallback, and a destination listing the user's country wins at once.
        /// Example: a higher-valued destination with "" and a lower one with "fr, be" give the
        /// lower one for "be" and the higher one for "de". A null country code matches no list, so
        /// only the fallback can be returned.
        /// </summary>
        public static LegalStorageDestination? DoGetLegalStorageDestinationConfig(
            string userLocalCountryCode, Dictionary<LegalStorageDestination, string> destinationDic)
        {
            if (destinationDic == null)
                return null;

            LegalStorageDestination? resultDestination = null;

            // The descending order decides both which empty list becomes the fallback and which
            // destination wins when several list the same country.
            foreach (var destination in destinationDic.Keys.OrderByDescending(k => (int)k))
            {
                var countriesConfigList = GetCountriesFromLegalStorageConfig(destinationDic, destination);

                if (countriesConfigList == null)
                    continue;

                // Only the first empty list becomes the fallback; later empty lists are skipped,
                // and a later country match still replaces it.
                if (resultDestination == null && countriesConfigList.Count == 0)
                {
                    resultDestination = destination;
                    continue;
                }

                // if country list contains user's local country
                if (countriesConfigList.Any(country => country.Equals(userLocalCountryCode, StringComparison.OrdinalIgnoreCase)))
                {
                    resultDestination = destination;
                    break;
                }
            }

            return resultDestination;
        }

        /// <summary>
        /// For Edoc the stored value is serialized configuration, so its country list is extracted
        /// through CompanyEdocLegalStorageConfig.GetCounties; other destinations store the list
        /// directly. The text is split on commas with empty parts dropped and each part trimmed, so
        /// "fr, de," gives fr and de. Null when the destination is absent or its text is null; an
        /// empty string gives an empty list.
        /// </summary>
        public static List<string> GetCountriesFromLegalStorageConfig(
            Dictionary<LegalStorageDestination, string> destinationDic, LegalStorageDestination potentialDestination)
        {
            string rawCountriesConfigList = null;

            if (!destinationDic.IsNullOrEmpty()
                && destinationDic.TryGetValue(potentialDestination, out var rawEdDocConfig))
            {
                rawCountriesConfigList = potentialDestination == LegalStorageDestination.Edoc
                    ? NoteDeFraisPortable.WebService.CompanyEdocLegalStorageConfig.GetCounties(rawEdDocConfig)
                    : rawEdDocConfig;
            }

            var countriesConfigList = rawCountriesConfigList?.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Trim()).ToList();

            return countriesConfigList;
        }

        /// <summary>
        /// Decodes a legal storage setting, HasCDCConfiguration unless another key is given. A
        /// blank value or false gives null, true gives CDC6Years for "fr", a bare destination name
        /// gives that destination for "fr", and anything else is deserialized as a
        /// destination-to-countries map. Example: "true" decodes to one entry, CDC6Years mapped to
        /// "fr".
        /// </summary>
        public static Dictionary<LegalStorageDestination, string> GetLegalStorageConfig(Dictionary<string, string> configurationSettings, string legalStorageKey = null)
        {
            if (string.IsNullOrWhiteSpace(legalStorageKey))
            {
                legalStorageKey = "HasCDCConfiguration";
            }
            if (configurationSettings != null
                && configurationSettings.TryGetValue(legalStorageKey, out var hasCDCConfiguration))
            {
                if (string.IsNullOrWhiteSpace(hasCDCConfiguration)
                    || hasCDCConfiguration.Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                else if (hasCDCConfiguration.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    return new Dictionary<LegalStorageDestination, string>() { { LegalStorageDestination.CDC6Years, "fr" } };
                }
                else if (Enum.TryParse(hasCDCConfiguration, out LegalStorageDestination legalStorageDestination))
                {
                    return new Dictionary<LegalStorageDestination, string>() { { legalStorageDestination, "fr" } };
                }

                return hasCDCConfiguration.FromSerializedString<Dictionary<LegalStorageDestination, string>>();
            }

            return null;
        }
        /// <summary>
        /// Builds the gold-offer storage map country by country, keeping a company's own
        /// destination wherever it differs from the gold offer's. Example: gold {A: "fr,de"} with
        /// company {B: "fr"} gives {B: "fr", A: "de"}. Countries come out lowercased, and only
        /// gold-offer countries appear in the result.
        /// </summary>
        public static Dictionary<LegalStorageDestination, string> GetMergedLegalStorageConfigForGoldOffer(Dictionary<LegalStorageDestination, string> companyLegalStorageConfig)
        {
            // With no company map, the shared Constants instance is returned as is rather than a
            // new dictionary.
            if (companyLegalStorageConfig.IsNullOrEmpty())
                return NoteDeFraisPortable.Constants.LegalStorageConfigForGoldOffer;

            // Both maps are inverted from destination to country into country to destination,
            // lowercasing countries without trimming them; a country listed under two destinations
            // makes ToDictionary throw ArgumentException.
            Dictionary<string, LegalStorageDestination> companyCanadaVATLegalStorageConfig = companyLegalStorageConfig.SelectMany(x => x.Value.Split(',').Select(k => new KeyValuePair<string, LegalStorageDestination>(k.ToLowerInvariant(), x.Key))).ToDictionary(e => e.Key, e => e.Value);
            Dictionary<string, LegalStorageDestination> goldOffreCanadaVATLegalStorageConfig = NoteDeFraisPortable.Constants.LegalStorageConfigForGoldOffer.SelectMany(x => x.Value.Split(',').Select(k => new KeyValuePair<string, LegalStorageDestination>(k.ToLowerInvariant(), x.Key))).ToDictionary(e => e.Key, e => e.Value);
            var goldOffreLegalStorageConfig = new Dictionary<LegalStorageDestination, string>();

            // Each gold-offer country is appended to the comma-separated list of the destination
            // chosen for it, creating the entry on first use; company countries absent from the
            // gold offer are not carried over.
            foreach (var newVatLegalStorageConfig in goldOffreCanadaVATLegalStorageConfig)
            {

                // Only a company entry for the same country with a different destination overrides
                // the gold destination; an equal destination or a missing company entry falls
                // through to the gold branches.
                if (companyCanadaVATLegalStorageConfig.ContainsKey(newVatLegalStorageConfig.Key)
                    && newVatLegalStorageConfig.Value != companyCanadaVATLegalStorageConfig[newVatLegalStorageConfig.Key])
                {

                    if (!goldOffreLegalStorageConfig.ContainsKey(companyCanadaVATLegalStorageConfig[newVatLegalStorageConfig.Key]))
                    {
                        goldOffreLegalStorageConfig.Add(companyCanadaVATLegalStorageConfig[newVatLegalStorageConfig.Key], newVatLegalStorageConfig.Key);
                    }
                    else
                    {
                        goldOffreLegalStorageConfig[companyCanadaVATLegalStorageConfig[newVatLegalStorageConfig.Key]] += "," + newVatLegalStorageConfig.Key;
                    }

                }
                else if (goldOffreLegalStorageConfig.ContainsKey(newVatLegalStorageConfig.Value))
                {
                    goldOffreLegalStorageConfig[newVatLegalStorageConfig.Value] += "," + newVatLegalStorageConfig.Key;
                }
                else
                {
                    goldOffreLegalStorageConfig.Add(newVatLegalStorageConfig.Value, newVatLegalStorageConfig.Key);
                }
            }
            return goldOffreLegalStorageConfig;
        }

        /// <summary>
        /// A null dictionary, missing key or empty value gives null; otherwise Enum.Parse is
        /// case-sensitive and throws ArgumentException for text that is neither a UserFunction name
        /// nor a number.
        /// </summary>
        public static UserFunction? BillableFlagMandatoryFor(this Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("BillableFlagIsMandatoryFor", out var configurationStr))
            {
                return null;
            }

            return string.IsNullOrEmpty(configurationStr)
                ? null as UserFunction?
                : (UserFunction)Enum.Parse(typeof(UserFunction), configurationStr);
        }

        /// <summary>
        /// A blank value gives null; any other value goes to Enum.Parse, which is case-sensitive
        /// and throws for an unknown MissionState name.
        /// </summary>
        public static MissionState? MissionStateForCredit(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("MissionStateForCredit", out var configurationStr)
                && !string.IsNullOrWhiteSpace(configurationStr))
            {
                return (MissionState)Enum.Parse(typeof(MissionState), configurationStr);
            }

            return null;
        }

        /// <summary>
        /// Convenience overload: resolves the category's field states, or the defaults for a null
        /// category, then applies the company VAT rules below.
        /// </summary>
        public static FieldStateEnum GetCategoryFieldState(ICategory category, Dictionary<string, string> companySettings, string fieldKey, string countryCode, string accountingCountryCode)
        {
            var fieldsStates = GetCategoryFieldStates(category);

            return GetCategoryFieldState(fieldsStates, companySettings, fieldKey, countryCode, accountingCountryCode);
        }

        /// <summary>
        /// Starts from the configured state, with VISIBLE for a null key or a field that has no
        /// entry, and only InvoiceVAT can then be forced to HIDDEN. It is hidden when the company
        /// is not subject to VAT, when the merchant country is in CountryWithoutVatList, or when
        /// HideForeignVat is on and the mapped merchant country differs from the accounting
        /// country. Example: with HideForeignVat on and accounting country FR, "GP" maps to FR and
        /// keeps its state while "ES" is hidden.
        /// </summary>
        public static FieldStateEnum GetCategoryFieldState(Dictionary<string, FieldState> fieldsStates, Dictionary<string, string> companySettings, string fieldKey, string countryCode, string accountingCountryCode)
        {
            var fieldStateType = fieldKey != null
                && fieldsStates.TryGetValue(fieldKey, out var fieldState)
                    ? fieldState.FieldStateType
                    : FieldStateEnum.VISIBLE;

            // Si vat masqué par le paramètre HideForeignVat
            if ("InvoiceVAT".Equals(fieldKey, StringComparison.OrdinalIgnoreCase))
            {
                // The first operand expands to not subject to VAT or merchant without VAT; a null
                // accountingCountryCode never equals a country, so with HideForeignVat on any
                // known merchant country hides the field.
                if (!(SubjectToVat(companySettings) && !ShouldHideVatBaseOnMerchantCountry(countryCode))
                    || (countryCode != null && ShouldHideVatForForeignCountries(companySettings)
                        && !SettingsHelpers.GetCountryCodeFromInvoiceMerchantOverseasCountry(countryCode).Equals(accountingCountryCode, StringComparison.OrdinalIgnoreCase))
                )
                {
                    return FieldStateEnum.HIDDEN;
                }
            }

            return fieldStateType;
        }

        /// <summary>
        /// True when the code, matched ignoring case, is in CountryWithoutVatList; a null or empty
        /// code gives false.
        /// </summary>
        private static bool ShouldHideVatBaseOnMerchantCountry(string countryCode)
        {
            return !countryCode.IsNullOrEmpty() && NoteDeFraisPortable.Constants.CountryWithoutVatList.Contains(countryCode, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A null category, or one whose GetFieldsStates returns null, gets a new dictionary built
        /// from DefaultInvoiceFieldsStatesSettings.
        /// </summary>
        public static Dictionary<string, FieldState> GetCategoryFieldStates(this ICategory category)
        {
            if (category != null)
                return category.GetFieldsStates() ?? DefaultInvoiceFieldsStatesSettings.ToDictionary();

            return DefaultInvoiceFieldsStatesSettings.ToDictionary();
        }

        /// <summary>
        /// Unlike GetCategoryFieldStates this looks the field up directly in the defaults when the
        /// category supplies none, and a field absent from the chosen table gives null rather than
        /// a VISIBLE state.
        /// </summary>
        public static FieldState GetCategoryFieldState(ICategory category, string fieldName)
        {
            FieldState result = null;

            var categoryFieldStates = category?.GetFieldsStates()
                                      ?? DefaultInvoiceFieldsStatesSettings;

            return categoryFieldStates.TryGetValue(fieldName, out result) ? result : null;
        }

        /// <summary>
        /// A missing, empty or unparseable IntercomVisibilityOption gives ActiveForAll; the parse
        /// is case-sensitive.
        /// </summary>
        public static IntercomVisibilityOptions GetIntercomOptionFromCompanyConfig(Dictionary<string, string> companyConfigDict)
        {
            if (!companyConfigDict.IsNullOrEmpty()
                && companyConfigDict.TryGetValue("IntercomVisibilityOption", out var intercomVisibility)
                && Enum.TryParse(intercomVisibility, out IntercomVisibilityOptions intercomVisibilityEnum))
            {
                return intercomVisibilityEnum;
            }

            return IntercomVisibilityOptions.ActiveForAll;
        }

        /// <summary>
        /// HiddenForAll hides for everyone, ActiveOnlyForAdmin hides for non-admins, and any other
        /// option, ActiveForAll included, shows the messenger.
        /// </summary>
        public static bool IsIntercomHiddenForClient(Dictionary<string, string> companyConfigDict, bool isAdmin)
        {
            var intercomOption = SettingsHelpers.GetIntercomOptionFromCompanyConfig(companyConfigDict);

            switch (intercomOption)
            {
                case IntercomVisibilityOptions.HiddenForAll:
                    return true;
                case IntercomVisibilityOptions.ActiveOnlyForAdmin:
                    return !isAdmin;
            }
            return false;
        }

        /// <summary>
        /// Without company settings only the language is set; otherwise each of six renamable
        /// fields adds a custom name and a gender flag, and each of these is null when not
        /// configured for that language.
        /// </summary>
        public static LocContext GetLocContext(string language, Dictionary<string, string> companySettings)
        {
            if (companySettings == null)
                return new LocContext(language);

            return new LocContext(
                language,
                GetFieldName(language, companySettings, CustomFieldName.Project),
                GetIsFieldNameMasculine(language, companySettings, CustomFieldName.Project),
                GetFieldName(language, companySettings, CustomFieldName.Report),
                GetIsFieldNameMasculine(language, companySettings, CustomFieldName.Report),
                GetFieldName(language, companySettings, CustomFieldName.Employee),
                GetIsFieldNameMasculine(language, companySettings, CustomFieldName.Employee),
                GetFieldName(language, companySettings, CustomFieldName.Manager),
                GetIsFieldNameMasculine(language, companySettings, CustomFieldName.Manager),
                GetFieldName(language, companySettings, CustomFieldName.MissionOrder),
                GetIsFieldNameMasculine(language, companySettings, CustomFieldName.MissionOrder),
                GetFieldName(language, companySettings, CustomFieldName.Proof),
                GetIsFieldNameMasculine(language, companySettings, CustomFieldName.Proof)
            );
        }

        /// <summary>
        /// The key combines field and language through Constants.GetFieldNameKey; a null key, a
        /// missing entry or a blank value gives null.
        /// </summary>
        public static string GetFieldName(string language, Dictionary<string, string> companySettings, CustomFieldName customFieldName)
        {
            if (companySettings == null)
                return null;
            var key = NoteDeFraisPortable.Constants.GetFieldNameKey(customFieldName, language);
            if (key != null
                && companySettings.TryGetValue(key, out var result)
                && !string.IsNullOrWhiteSpace(result))
                return result;

            return null;
        }

        /// <summary>
        /// Three-state result: null when no key is defined or the value is blank, otherwise true
        /// only for True in any casing, so any other text means false rather than unknown.
        /// </summary>
        public static bool? GetIsFieldNameMasculine(string language, Dictionary<string, string> companySettings, CustomFieldName customFieldName)
        {
            if (companySettings == null)
                return null;
            var key = NoteDeFraisPortable.Constants.GetIsFieldNameMasculineKey(customFieldName, language);
            if (key != null
                && companySettings.TryGetValue(key, out var result)
                && !string.IsNullOrWhiteSpace(result))
                return result.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);

            return null;
        }

        /// <summary>
        /// Returns the raw ProjectExternalId text, empty values included; null only for a null
        /// dictionary or missing key.
        /// </summary>
        public static string GetProjectDefaultExternalIdValue(Dictionary<string, string> userSettings)
        {
            if (userSettings == null
                || !userSettings.TryGetValue("ProjectExternalId", out var projectDefaultExternalId))
            {
                return null;
            }

            return projectDefaultExternalId;
        }

        public static string GetDefaultProjectVirtualCardExternalID(Dictionary<string, string> userSettings) =>
           GetSettingValue(userSettings, "DefaultProjectVirtualCardExternalID");

        public static string GetDefaultProjectAdvanceExternalID(Dictionary<string, string> userSettings) =>
            GetSettingValue(userSettings, "DefaultProjectAdvanceExternalID");

        /// <summary>
        /// Looks up the project key for the use type first in the user settings, then in the
        /// company settings. A value counts only when it is non-blank, a valid GUID and not
        /// Guid.Empty. Example: user value empty GUID and company value a valid GUID gives the
        /// company GUID; both missing gives null.
        /// </summary>
        public static Guid? GetProjectDefaultValue(this Dictionary<string, string> companySettings, Dictionary<string, string> userSettings, DropDownUseType? projectUseType = null)
        {
            // A null use type, or one not listed in the switch, keeps the general ProjectId key.
            var projectKey = "ProjectId";

            switch (projectUseType)
            {
                case DropDownUseType.Advance:
                    projectKey = "AdvanceProjectId";
                    break;
                case DropDownUseType.Purchase:
                    projectKey = "PurchaseProjectId";
                    break;
                case DropDownUseType.Subscription:
                    projectKey = "SubscriptionProjectId";
                    break;
                case DropDownUseType.MissionOrder:
                    projectKey = "MissionOrderProjectId";
                    break;
                case DropDownUseType.Perdiem:
                    projectKey = "PerdiemProjectId";
                    break;
            }

            //If the user has a default project with this useType => RETURN
            if (!(userSettings != null
                && userSettings.TryGetValue(projectKey, out var projectDefaultValue)
                && !string.IsNullOrWhiteSpace(projectDefaultValue)
                && Guid.TryParse(projectDefaultValue, out var projectDefaultForUser))
               || projectDefaultForUser.Equals(Guid.Empty))
            {
                //If the company has a default project with this useType => RETURN
                if (!(companySettings != null
                      && companySettings.TryGetValue(projectKey, out projectDefaultValue)
                      && !string.IsNullOrWhiteSpace(projectDefaultValue)
                      && Guid.TryParse(projectDefaultValue, out var projectDefaultForCompany))
                    || projectDefaultForCompany.Equals(Guid.Empty))
                {
                    return null;
                }
            }
            // projectDefaultValue holds whichever string passed the checks: the user's, or the
            // company's after the second TryGetValue overwrote it, so this parse cannot fail.
            return new Guid(projectDefaultValue);
        }

        /// <summary>
        /// The user's UserMileageDistanceUnit wins when set; otherwise the company unit is used,
        /// and its reader returns Kilometer when unset, so Value does not throw here.
        /// </summary>
        public static DistanceUnitEnum GetDistanceUnit(this Dictionary<string, string> companySettings, Dictionary<string, string> userSettings)
        {
            var userDistanceUnit = GetDistanceUnitFromSettings(userSettings, "UserMileageDistanceUnit");
            if (userDistanceUnit != null)
                return userDistanceUnit.Value;

            // Get Company Distance Unit.
            // GetDistanceUnitFromSettings returns Kilometer by default
            return GetDistanceUnitFromSettings(companySettings, "MileageDistanceUnit").Value;
        }

        /// <summary>
        /// A present value that fails to parse is not treated as absent: TryParse leaves the enum
        /// at its default value, which is returned, and parsing is case-sensitive. Only
        /// MileageDistanceUnit has a fallback, Kilometer; any other key gives null when unset.
        /// </summary>
        public static DistanceUnitEnum? GetDistanceUnitFromSettings(Dictionary<string, string> settings, string settingsKeyToUse)
        {
            if (!settings.IsNullOrEmpty()
                && settings.TryGetValue(settingsKeyToUse, out var distanceUnitStr)
                && !string.IsNullOrWhiteSpace(distanceUnitStr))
            {
                Enum.TryParse(distanceUnitStr, out DistanceUnitEnum distanceUnit);
                return distanceUnit;
            }


            //Default value = Km
            switch (settingsKeyToUse)
            {
                case "MileageDistanceUnit":
                    return DistanceUnitEnum.Kilometer;
                default:
                    return null as DistanceUnitEnum?;
            }
        }

        /// <summary>
        /// A missing key or null dictionary gives Default, but a present value goes to Enum.Parse,
        /// which is case-sensitive and throws for an unknown name or a null value.
        /// </summary>
        public static WorkflowTypeEnum GetWorkflowType(this Dictionary<string, string> companySettings)
        {
            if (companySettings != null && companySettings.TryGetValue("WorkflowType", out var workflowTypeValue))
            {
                return (WorkflowTypeEnum)Enum.Parse(typeof(WorkflowTypeEnum), workflowTypeValue);
            }

            //Default value = Default
            return WorkflowTypeEnum.Default;
        }

        /// <summary>
        /// Mandatory rules read MandatoryRuleCumulationType and warning rules read
        /// WarningRuleCumulationType; any other rule type, a missing key or a null dictionary gives
        /// InvoiceValueToReimburse, while an unknown stored name makes Enum.Parse throw.
        /// </summary>
        public static RuleCumulationTypeEnum GetRuleCumulationType(Rule rule, Dictionary<string, string> companySettings)
        {
            if (companySettings != null)
            {
                if ((rule.RuleType == RuleType.Mandatory && companySettings.TryGetValue("MandatoryRuleCumulationType", out var resultValue))
                    || (rule.RuleType == RuleType.Warning && companySettings.TryGetValue("WarningRuleCumulationType", out resultValue)))
                {
                    return (RuleCumulationTypeEnum)Enum.Parse(typeof(RuleCumulationTypeEnum), resultValue);
                }
            }

            //Default RuleCumulationType
            return RuleCumulationTypeEnum.InvoiceValueToReimburse;
        }

        public static bool HasCategoriesReimbursementRates(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasCategoriesReimbursementRates", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Edit rights default to true when the key is absent, but a present empty value gives
        /// false; ManagerCanEditInvoices and ReviewerCanEditInvoices follow the same rule.
        /// </summary>
        public static bool AccountantCanEditInvoices(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("AccountantCanEditInvoices", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        public static bool ManagerCanEditInvoices(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("ManagerCanEditInvoices", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        public static bool ReviewerCanEditInvoices(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("ReviewerCanEditInvoices", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        /// <summary>
        /// Extension reader; a present value must be true in any casing, and a missing key gives
        /// false.
        /// </summary>
        public static bool CanUpdateValueInCurrency(this Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("CanUpdateValueInCurrency", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Both keys must be present and MinAppVersion non-blank before the override flag is read,
        /// so an override flag without a version gives false.
        /// </summary>
        public static bool IsGlobalMinAppVersionOverridden(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("OverrideGlobalMinAppVersion", out var overrideGlobalMinAppVersion)
                && companySettings.TryGetValue("MinAppVersion", out var minAppVersion)
                && !string.IsNullOrWhiteSpace(minAppVersion))
            {
                return bool.TrueString.Equals(overrideGlobalMinAppVersion, StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Reads MealDetailsVersion2 and returns the raw text, or null when it is missing.
        /// </summary>
        public static string GetMealDetailsVersion(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("MealDetailsVersion2", out var mealDetailsVersion)
                )
                return mealDetailsVersion;
            return null;
        }

        /// <summary>
        /// Splits on commas without trimming, so "a, b" yields "a" and " b"; a missing key gives
        /// null rather than an empty array.
        /// </summary>
        public static string[] GetActiveIntegrations(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("ActiveIntegrations", out var activeIntegrations))
            {
                return activeIntegrations.Split(',');
            }
            return null;
        }

        /// <summary>
        /// Builds the settings a user effectively sees. Every company key is kept, with the user's
        /// non-empty value replacing the company one except for keysToIgnore and the fixed list
        /// below. Example: company {X: "a"} with user {X: ""} keeps "a", while user {X: "b"} gives
        /// "b".
        /// </summary>
        public static Dictionary<string, string> OverrideCompanyConfigurationSettingsWithUserConfiguration(Dictionary<string, string> companyConfigToOverride, Dictionary<string, string> userConfig, IList<string> keysToIgnore = null)
        {
            //User settings override the company ones, except for these keys which always keep the company value
            var configurationSettingsToIgnore = new List<string>() { "HasOnlineContactsOnly", "MinAppVersion", "OverrideGlobalMinAppVersion" };
            // A new dictionary is built, so neither input is modified, and a null company
            // dictionary gives a result holding only the user-only keys allowed below.
            var overridedConfigurationSettings = new Dictionary<string, string>();
            if (companyConfigToOverride != null)
            {
                foreach (var setting in companyConfigToOverride)
                {
                    if (
                        (keysToIgnore == null || !keysToIgnore.Contains(setting.Key)) &&
                        !configurationSettingsToIgnore.Contains(setting.Key)
                        && userConfig != null && userConfig.ContainsKey(setting.Key) && !string.IsNullOrEmpty(userConfig[setting.Key]))
                        overridedConfigurationSettings[setting.Key] = userConfig[setting.Key];
                    else
                        overridedConfigurationSettings[setting.Key] = setting.Value;
                }
            }

            // User-only keys are added only when listed in
            // configurationSettingsNeededByUserConfig; keysToIgnore is not checked in this loop.
            if (userConfig != null)
            {
                foreach (var setting in userConfig)
                {
                    if (!overridedConfigurationSettings.ContainsKey(setting.Key)
                        && configurationSettingsNeededByUserConfig.Contains(setting.Key))
                        overridedConfigurationSettings[setting.Key] = userConfig[setting.Key];
                }
            }


            return overridedConfigurationSettings;
        }

        /// <summary>
        /// Picks one whole dictionary rather than merging keys: the subsidiary's when
        /// hasSubsidiaryCompany is set, an id is given and a non-empty dictionary exists for it,
        /// otherwise the company's.
        /// </summary>
        public static Dictionary<string, string> GetConfigurationSettingsMergedWithSubsidiaryConfigs(
            Dictionary<Guid, Dictionary<string, string>> configurationSettingsById,
            Dictionary<string, string> companyConfigurationSettings,
            Guid? configurationSettings_Id,
            bool hasSubsidiaryCompany
            )
        {
            if (hasSubsidiaryCompany
                && configurationSettings_Id != null
                && !configurationSettingsById.IsNullOrEmpty()
                && configurationSettingsById.TryGetValue(configurationSettings_Id.Value, out var subsidiaryConfigurationSettings)
                && !subsidiaryConfigurationSettings.IsNullOrEmpty()
            )
            {
                return subsidiaryConfigurationSettings;
            }

            return companyConfigurationSettings;
        }

        /// <summary>
        /// Lower-casing before comparing makes this a case-insensitive match with true; a missing
        /// key, an empty value or a null dictionary gives false.
        /// </summary>
        public static bool IsMainAccount(Dictionary<string, string> configurationSettings)
        {
            string result = null;
            return configurationSettings?.TryGetValue("IsMainAccount", out result) == true
                   && !string.IsNullOrEmpty(result) && result.ToLowerInvariant().Equals("true");
        }

        /// <summary>
        /// Opt-in flag: a missing key or empty dictionary gives false, while a present empty value
        /// counts as true.
        /// </summary>
        public static bool HasCreditInvoices(this Dictionary<string, string> companySettings)
        {
            if (companySettings.IsNullOrEmpty()
                || !companySettings.TryGetValue("HasCreditInvoices", out var configurationStr))
            {
                return false;
            }
            return string.IsNullOrEmpty(configurationStr)
                   || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only true in any casing enables it; a present empty value gives false, as does a missing
        /// key.
        /// </summary>
        public static bool HasPredefinedDistances(Dictionary<string, string> companySettings)
        {
            if (companySettings.IsNullOrEmpty()
                || !companySettings.TryGetValue("HasPredefinedDistances", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr) && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This run of one-line readers uses the two-argument HasSetting, so a missing key goes to
        /// the SettingsDefaultValue table and then to true, while a present empty value counts as
        /// true.
        /// </summary>
        public static bool HasCreditMileage(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasCreditMileage");
        }

        public static bool AdminCanArchive(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "AdminCanArchive");
        }

        public static bool ShouldSendWholeMissionToAValidators(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ShouldSendWholeMissionToAValidators");
        }

        public static bool ShouldSendWholeMissionToApproval(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ShouldSendWholeMissionToApproval");
        }

        public static bool HasAlertRulesByAdditionalValidator(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasAlertRulesByAdditionalValidator");
        }

        public static bool HasMultipleRulesAtTheSameTime(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasMultipleRulesAtTheSameTime");
        }

        public static bool IsPurchasePaidByDefault(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "IsPurchasePaidByDefault");
        }

        public static bool CanAddInvoicesInTheFuture(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "CanAddInvoicesInTheFuture");
        }

        public static bool AccountantCanArchive(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "AccountantCanArchive");
        }

        /// <summary>
        /// The named defaultValue selects the bool overload, so here a missing key or empty value
        /// gives false.
        /// </summary>
        public static bool AccountantCanDeleteTransaction(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "AccountantCanDeleteTransaction",
                defaultValue: false);
        }

        public static bool HasPurchasing(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasPurchasing");
        }

        /// <summary>
        /// User-level readers through the string HasSetting overload, with the same missing-key and
        /// empty-value rules as the company readers above.
        /// </summary>
        public static bool UserCanAddPurchase(Dictionary<string, string> userSettings)
        {
            return HasSetting(userSettings, "CanAddPurchase");
        }

        public static bool CanSeeBudgetsMenu(Dictionary<string, string> userSettings)
        {
            return HasSetting(userSettings, "CanSeeBudgetsMenu");
        }

        public static bool CanSeeBrateraCardMenu(Dictionary<string, string> userSettings)
        {
            return HasSetting(userSettings, "CanSeeBrateraCardMenu");
        }

        public static bool CanSeeBrateraCardAccountMenu(Dictionary<string, string> userSettings)
        {
            return HasSetting(userSettings, "CanSeeBrateraCardAccountMenu");
        }

        /// <summary>
        /// The company-level HasTechnicalIntegration, itself true when unset, becomes the default
        /// for the user key, and a non-empty user value replaces it.
        /// </summary>
        public static bool UserHasTechnicalIntegration(Dictionary<string, string> userSettings, Dictionary<string, string> companyConfigurationSettings)
        {
            var hasTechnicalIntegrationDefault = HasTechnicalIntegration(companyConfigurationSettings);
            return HasSetting(userSettings, "HasTechnicalIntegration", hasTechnicalIntegrationDefault);
        }

        /// <summary>
        /// Both MFA readers let the caller choose the default used when the user key is missing or
        /// empty.
        /// </summary>
        public static bool UserShouldUseMfa(Dictionary<string, string> userSettings, bool defaultValue = false)
        {
            return HasSetting(userSettings, "ShouldUseMFA", defaultValue);
        }

        public static bool UserHasMfaEnabled(Dictionary<string, string> userSettings, bool defaultValue = false)
        {
            return HasSetting(userSettings, "HasMFAEnabled", defaultValue);
        }

        /// <summary>
        /// Company HasBillingUsage, false when unset, becomes the default for the user key.
        /// </summary>
        public static bool UserHasBillingUsage(Dictionary<string, string> userSettings, Dictionary<string, string> companyConfigurationSettings)
        {
            var hasBillingUsageDefault = HasBillingUsage(companyConfigurationSettings);
            return HasSetting(userSettings, "HasBillingUsage", hasBillingUsageDefault);
        }

        /// <summary>
        /// The caller supplies the default, typically the company's own virtual payment flag, which
        /// a non-empty user value replaces.
        /// </summary>
        public static bool UserHasVirtualPayment(Dictionary<string, string> userSettings, bool defaultValue)
        {
            return HasSetting(userSettings, "HasVirtualPayment", defaultValue);
        }

        /// <summary>
        /// Explicit false default through the bool overload, so only a present True blocks the
        /// subscription.
        /// </summary>
        public static bool IsSubscriptionBlocked(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "IsSubscriptionBlocked", defaultValue: false);
        }

        public static bool HasFlatRate(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasFlatRate");
        }

        public static bool HasRulesByDistance(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasRulesByDistance");
        }

        public static bool HasPerDiem(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasPerDiem");
        }

        public static bool CanAddProPaymentInstrument(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "CanAddProPaymentInstrument");
        }

        public static bool HasFraudDetection(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasFraudDetection");
        }

        public static bool HasMultiAccount(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasMultiAccount");
        }

        public static bool CanDuplicateMission(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "CanDuplicateMission");
        }

        public static bool CanNotDeleteInvoiceWithTransactions(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "CanNotDeleteInvoiceWithTransactions");
        }

        public static bool ShouldDisplayTransaction(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ShouldDisplayTransaction");
        }

        public static bool ActivateAutoImport(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ActivateAutoIntegration");
        }

        public static bool ActivateAutoExport(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ActivateAutoExport");
        }

        public static bool HasSubscription(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasSubscription");
        }

        public static bool HasMissionOrder(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasMissionOrder");
        }

        public static bool IsMissionOrderContainer(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "IsMissionOrderContainer");
        }

        public static bool ShouldHideSubscriptionManualEntry(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ShouldHideSubscriptionManualEntry");
        }

        /// <summary>
        /// The default is inverted: with the default argument, a company attached to an accountant
        /// partner gets false when the key is unset, and any other company gets true.
        /// </summary>
        public static bool HasCanAddInternalAccountant(Dictionary<string, string> companySettings, bool isAttatchedToAccountantPartner = true)
        {
            return HasSetting(companySettings, "CanAddInternalAccountant", !isAttatchedToAccountantPartner);
        }

        /// <summary>
        /// Advance, Purchase and Subscription are tied to their feature flags; Advance uses
        /// HasAdvances, which is false when unset, while the other two use the string HasSetting.
        /// Every other use type, such as MissionOrder or Perdiem, returns true.
        /// </summary>
        public static bool HasConfigByProjectUseType(DropDownUseType projectUseType, Dictionary<string, string> configurationSettings)
        {
            switch (projectUseType)
            {
                case DropDownUseType.Advance:
                    return HasAdvances(configurationSettings);
                case DropDownUseType.Purchase:
                    return HasPurchasing(configurationSettings);
                case DropDownUseType.Subscription:
                    return HasSubscription(configurationSettings);
            }
            return true;
        }

        /// <summary>
        /// Only true in any casing enables rule workflows; a missing key, empty value or empty
        /// dictionary gives false.
        /// </summary>
        public static bool HasWorkflowByRules(Dictionary<string, string> companySettings)
        {
            if (companySettings.IsNullOrEmpty()
                || !companySettings.TryGetValue("HasWorkflowByRules", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// UserNotificationsSettings holds a serialized dictionary from notification type to flag.
        /// A notification is on unless that inner entry exists and differs from True, so a missing
        /// outer key, a null inner dictionary or a missing inner key all give true.
        /// </summary>
        public static bool HasUserNotificationSettingByType(Dictionary<string, string> userConfigurationsSettings, string userNoticationType)
        {
            if (!userConfigurationsSettings.IsNullOrEmpty() &&
               userConfigurationsSettings.TryGetValue("UserNotificationsSettings", out var notificationSettings))
            {
                var settings = notificationSettings.FromSerializedString<Dictionary<string, string>>();
                if (settings != null && settings.TryGetValue(userNoticationType, out var settingResult))
                {
                    return settingResult.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
                }
            }

            return true;
        }

        /// <summary>
        /// A present value must be non-blank and true in any casing; this key keeps the company
        /// value when user settings are merged, as listed in
        /// OverrideCompanyConfigurationSettingsWithUserConfiguration.
        /// </summary>
        public static bool HasOnlineContactsOnly(this Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasOnlineContactsOnly", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrWhiteSpace(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasBICube(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasBICube", false);
        }

        public static bool HasBIReport(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasBIReport", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A missing, blank or literal "null" BIReportType gives Standard when HasBIReport is on;
        /// otherwise the text is parsed, and a missing key leaves it null so the parse fails and
        /// null is returned. Example: no BIReportType and HasBIReport "true" gives Standard, while
        /// HasBIReport unset gives null.
        /// </summary>
        public static BIReportType? BIReportType(Dictionary<string, string> companySettings)
        {
            if (companySettings == null)
            {
                return null;
            }
            if ((!companySettings.TryGetValue("BIReportType", out var configurationStr)
                 || string.IsNullOrWhiteSpace(configurationStr)
                 || configurationStr.Equals("null", StringComparison.OrdinalIgnoreCase)) && HasBIReport(companySettings))
            {
                return NoteDeFraisPortable.Model.BIReportType.Standard;
            }
            if (Enum.TryParse(configurationStr, out BIReportType reportType))
            {
                return reportType;
            }

            return null;
        }

        public static string GetBIDemoReport(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("BIDemoReport",
                    out var configurationStr))
            {
                return configurationStr;
            }

            return null;
        }

        /// <summary>
        /// The setting holds a flags value, and each declared member whose bits are set is listed.
        /// Because HasFlag is true for any member with value 0, such a member, if declared, is
        /// always listed, including when the parse fails and leaves the result at 0.
        /// </summary>
        public static List<BIExpenseUseTypes> GetBIExpenseUseTypes(Dictionary<string, string> companyConfigurationSettings)
        {
            if (companyConfigurationSettings.TryGetValue("BIExpenseUseTypes", out var configurationStr) && !string.IsNullOrWhiteSpace(configurationStr))
            {
                Enum.TryParse(configurationStr, out BIExpenseUseTypes result);
                var values = Enum.GetValues(typeof(BIExpenseUseTypes)).Cast<BIExpenseUseTypes>();
                var resultList = new List<BIExpenseUseTypes>();

                foreach (var v in values)
                {
                    if (result.HasFlag(v))
                    {
                        resultList.Add(v);
                    }
                }

                return resultList;
            }

            return new List<BIExpenseUseTypes>();
        }

        /// <summary>
        /// These BI readers all give false for a null dictionary, a missing key or an empty value,
        /// and true only for True in any casing.
        /// </summary>
        public static bool HasBICubeWithBookings(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasBICubeWithBookings", out var configurationStr))
            {
                return false;
            }

            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool NeedsTagsForBICube(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("NeedsTagsForBICube", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool NeedsValidatorsForBICube(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("NeedsValidatorsForBICube", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasBICubeWithManagerValidationLevel(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasBICubeWithManagerValidationLevel", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasRejectionEventsCube(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasRejectionEventsCube", out var configurationStr))
                return false;
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasTransactions(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasTransactions", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasBIRoles(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("HasBIRoles", out var configurationStr))
            {
                return false;
            }
            return !string.IsNullOrEmpty(configurationStr)
                   && configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        public static bool HasAccountingPlanByGroup(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasAccountingPlanByGroup", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool HasSubsidiaryCompany(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasSubsidiaryCompany", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool HasVehiclePro(Dictionary<string, string> companySettings)
        {

            if (companySettings != null
                && companySettings.TryGetValue("HasVehiclePro", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        /// <summary>
        /// No blank check here: any present value, an empty one included, is handed to
        /// FromSerializedString.
        /// </summary>
        public static InsuranceClaimConfig GetInsuranceClaimConfig(Dictionary<string, string> settings)
        {
            if (settings != null && settings.TryGetValue("InsuranceClaimConfig", out var insuranceClaimConfig))
            {
                return insuranceClaimConfig.FromSerializedString<InsuranceClaimConfig>();
            }

            return null;
        }

        /// <summary>
        /// Defaults to true through the bool overload, so a missing key or empty value keeps
        /// notifications on.
        /// </summary>
        public static bool ShouldSendAutoNDFEmailNotification(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "SendAutoNDFEmailNotification", true);
        }

        public static bool HasVehicleProIkRates(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasVehicleProIkRates", false);
        }

        public static bool HasReimburseMileagesWithProVehicles(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ReimburseMileagesWithProVehicles", false);
        }

        public static bool ShouldBlockAddPersonalVehicles(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("ShouldBlockAddPersonalVehicles", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Falls back to the company mail only when the Intercom id is null; an empty id string is
        /// kept.
        /// </summary>
        public static string GetCompanyIntercomId(string companyIntercomId, string companyMail)
        {
            return companyIntercomId ?? companyMail;
        }

        /// <summary>
        /// A non-blank value that bool.TryParse rejects gives false, not defaultValue. Example:
        /// "yes" returns false even when defaultValue is true.
        /// </summary>
        public static bool GetSettingAsBool(Dictionary<string, string> companySettings, string setting, bool defaultValue = false)
        {
            string value = GetSettingByName(companySettings, setting);
            if (!string.IsNullOrWhiteSpace(value))
            {
                return bool.TryParse(value, out var result) && result;
            }
            return defaultValue;
        }

        /// <summary>
        /// A blank or missing value gives an empty list, and a deserialization exception is logged
        /// and also gives an empty list, so callers never receive null from this path.
        /// </summary>
        public static List<string> GetSettingAsListString(Dictionary<string, string> companySettings, string setting)
        {
            string value = GetSettingByName(companySettings, setting);

            if (string.IsNullOrWhiteSpace(value))
            {
                return new List<string>();
            }

            try
            {
                return value.FromSerializedString<List<string>>();
            }
            catch (Exception e)
            {
                Logger.TraceException(e, memberName: nameof(GetSettingAsListString));
                return new List<string>();
            }
        }

        /// <summary>
        /// Same fallback as GetSettingAsListString: an empty dictionary of the requested types for
        /// blank or unparseable input.
        /// </summary>
        public static Dictionary<T, U> GetSettingAsDictionary<T, U>(Dictionary<string, string> companySettings, string setting)
        {
            string value = GetSettingByName(companySettings, setting);

            if (string.IsNullOrWhiteSpace(value))
            {
                return new Dictionary<T, U>();
            }

            try
            {
                return value.FromSerializedString<Dictionary<T, U>>();
            }
            catch (Exception e)
            {
                Logger.TraceException(e, memberName: nameof(GetSettingAsDictionary));
                return new Dictionary<T, U>();
            }
        }

        /// <summary>
        /// Returns default(TEnum), the zero value, when the setting is blank or not a member name;
        /// the parse is case-sensitive.
        /// </summary>
        public static TEnum GetSettingAsEnum<TEnum>(Dictionary<string, string> companySettings, string setting)
                        where TEnum : struct
        {
            string value = GetSettingByName(companySettings, setting);

            if (!string.IsNullOrWhiteSpace(value)
                && Enum.TryParse<TEnum>(value, out var configuration))
            {
                return configuration;
            }

            return default;
        }

        /// <summary>
        /// A blank or non-integer value returns defaultValue; a parsed number is returned without a
        /// range check.
        /// </summary>
        public static int GetSettingAsInt(Dictionary<string, string> companySettings, string settingName, int defaultValue)
        {
            var value = GetSettingByName(companySettings, settingName);
            if (string.IsNullOrWhiteSpace(value) || !int.TryParse(value, out var result) )
                return defaultValue;
            
            return result;
        }

        /// <summary>
        /// Returns string.Empty instead of null when the dictionary is empty or the key is missing,
        /// which the As readers treat as unset; a stored null is passed through unchanged.
        /// </summary>
        public static string GetSettingByName(Dictionary<string, string> companySettings, string setting)
        {
            return !companySettings.IsNullOrEmpty() && companySettings.TryGetValue(setting, out var value) ? value : string.Empty;
        }

        /// <summary>
        /// No blank check: any present value is deserialized into a map from element type to field
        /// state.
        /// </summary>
        public static Dictionary<ElementType, FieldStateEnum> GetAttachedFilesFieldState(Dictionary<string, string> configurationSettings)
        {
            if (configurationSettings != null
                && configurationSettings.TryGetValue("AttachedFilesFieldState", out var attachedFilesFieldState))
            {
                return attachedFilesFieldState.FromSerializedString<Dictionary<ElementType, FieldStateEnum>>();
            }
            return null;
        }

        /// <summary>
        /// Resolution order is the configured map, then DefaultAttachedFilesFieldState, then
        /// VISIBLE.
        /// </summary>
        public static FieldStateEnum GetAttachedFilesFieldStateByElementType(this Dictionary<string, string> configurationSettings, ElementType elementType)
        {
            var attachedFilesFieldState = SettingsHelpers.GetAttachedFilesFieldState(configurationSettings);

            if (!attachedFilesFieldState.IsNullOrEmpty() && attachedFilesFieldState.TryGetValue(elementType, out var retFieldState))
                return retFieldState;
            if (DefaultAttachedFilesFieldState.TryGetValue(elementType, out retFieldState))
                return retFieldState;
            return FieldStateEnum.VISIBLE;
        }

        public static bool CanAccessCategories(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("CanAccessCategories", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Defaults to true when absent, but a present value must be true in any casing, so an
        /// empty value gives false.
        /// </summary>
        public static bool HasMultiStepMileage(this Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasMultiStepMileage", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        /// <summary>
        /// Admin self-updates are allowed when the key is absent; a present value must equal True.
        /// </summary>
        public static bool HasSelfUpdateForAdmins(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasSelfUpdateForAdmins", out var configurationStr))
            {
                return configurationStr.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        /// <summary>
        /// Returns false only when the caller owns the request, is an Administrator, self-update is
        /// off and the operation is in NotAllowedOperationsForAdminSelfValidation. Example: an
        /// admin updating another user's request is always allowed.
        /// </summary>
        public static bool CanAdminUpdateHisOwnRequests(
            OperationType operationType, Dictionary<string, string> configurationSettings,
            Guid ownerId, UserFunction? userFunction, Guid callerId)
        {
            return !(userFunction == UserFunction.Administrator
                    && !HasSelfUpdateForAdmins(configurationSettings)
                    && NoteDeFraisPortable.Constants.NotAllowedOperationsForAdminSelfValidation.Any(operation => operation == operationType))
                   || !ownerId.Equals(callerId);
        }

        /// <summary>
        /// Opt-in flag: a missing key gives false, a present empty value gives true.
        /// </summary>
        public static bool FkHasReimbursableField(Dictionary<string, string> companySettings)
        {
            if (companySettings == null
                || !companySettings.TryGetValue("FkHasReimbursableField", out var configurationStr))
            {
                return false;
            }
            return string.IsNullOrEmpty(configurationStr)
                   || configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// valueStr is parsed only when the list has items; Enum.Parse is case-sensitive and throws
        /// for an unknown name or null. Example: "B" with the list [A, B] gives true.
        /// </summary>
        public static bool HasSpecificEnumValue<T>(string valueStr, List<T> values)
        {
            if (!values.IsNullOrEmpty())
            {
                T value = (T)Enum.Parse(typeof(T), valueStr);
                return values.Contains(value);
            }

            return false;
        }

        /// <summary>
        /// Only true in any casing enables rules by currency; a missing key gives false, as does
        /// the next reader for its own key.
        /// </summary>
        public static bool HasRuleByCurrency(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasRuleByCurrency", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool HasReimbursementRulesByIntervals(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("HasReimbursementRulesByIntervals", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        public static bool HasMandatoryRulesByIntervals(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasMandatoryRulesByIntervals", false);
        }

        public static bool HasWorkflowByVehicles(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasWorkflowByVehicles", false);
        }

        /// <summary>
        /// Same key as HasVirtualPayment, read through the bool overload; both give true only for
        /// true in any casing and false for blank or missing values.
        /// </summary>
        public static bool HasVirtualCards(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasVirtualPayment", false);
        }

        public static bool HasOCRCustomFields(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasOCRCustomFields", false);
        }

        public static bool ShouldDetectForgeryWithinImage(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "ShouldDetectForgeryWithinImage", false);
        }

        public static bool HasImageComplianceCheck(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasImageComplianceCheck", false);
        }

        public static bool HasInvoiceCheck(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasInvoiceCheck", false);
        }

        /// <summary>
        /// Guest detection and auto crop default to true, and through the bool overload an empty
        /// value also gives true.
        /// </summary>
        public static bool HasGuestsDetection(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasGuestsDetection", true);
        }

        public static bool HasAutoCrop(this Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasAutoCrop", true);
        }

        public static bool HasBrateraSalesManager(Dictionary<string, string> companySettings)
        {
            return HasSetting(companySettings, "HasBrateraSalesManager", false);
        }

        public static bool ShouldDisplayDefaultValueByOCR(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "ShouldDisplayDefaultValueByOCR", true);

        public static bool CanStoreCompanyUsersSyncResults(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "CanStoreCompanyUsersSyncResults", false);

        public static bool ShouldBlockSaveInvoiceWithInvalidVATRate(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "ShouldBlockSaveInvoiceWithInvalidVATRate", false);

        /// <summary>
        /// Defaults to true when absent, but a present empty value gives false.
        /// </summary>
        public static bool CanUpsell(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("CanUpsell", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        public static bool HasNotPaidBillsAlert(Dictionary<string, string> companySettings)
        => HasSetting(companySettings, "HasNotPaidBillsAlert", false);

        public static bool HasIKRatesByUser(Dictionary<string, string> companySettings, ElementType elementType)
            => HasIKRatesByElementType(companySettings, ElementType.Mileage);

        /// <summary>
        /// HasIKRates holds a serialized list of ElementType; membership of elementType decides,
        /// and a null list, from a missing, empty or unparseable setting, gives false.
        /// </summary>
        public static bool HasIKRatesByElementType(Dictionary<string,string> companySettings, ElementType elementType)
        {
            var activatedKRatesSetting = GetIKRatesSetting(companySettings);

            return activatedKRatesSetting?.Contains(elementType) ?? false;
        }

        /// <summary>
        /// Deserialization errors are logged and turned into null, so callers treat bad text like
        /// an unset setting.
        /// </summary>
        public static List<ElementType> GetIKRatesSetting(Dictionary<string,string> companySettings)
        {
            if (companySettings != null
               && companySettings.TryGetValue("HasIKRates", out var activeKRates)
               && !string.IsNullOrEmpty(activeKRates))
            {
                try
                {
                    return activeKRates.FromSerializedString<List<ElementType>>();
                }
                catch (Exception e)
                {
                    Logger.TraceException(e, memberName: nameof(GetIKRatesSetting));
                    return null;
                }
            }

            return null;
        }

        public static bool HasworkflowByMileageIncrease(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "HasWorkflowByMileageIncrease", false);

        public static bool HasWorkflowByFraudDetection(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "HasWorkflowByFraudDetection", false);

        public static bool HasWorkflowByDuplicateDetection(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "HasWorkflowByDuplicateDetection", false);

        public static bool CanAddSpanishFiscalExportAEAT(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "CanAddSpanishFiscalExportAEAT", false);

        public static bool HasAllowEmailsIfNotProd(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "HasAllowEmailsIfNotProd");

        public static bool CanManageRulesOnCredits(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "CanManageRulesOnCredits", false);

        public static bool HasAbsences(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "HasAbsences", false);

        public static bool HasRuleConflictsChecker(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "HasRuleConflictsChecker", false);

        public static bool HasUseNewMissionDateFilter(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "UseNewMissionDateFilters", true);

        /// <summary>
        /// result is set to null first so it is defined even when the dictionary check stops before
        /// TryGetValue runs.
        /// </summary>
        public static bool TryGetSettingByKey(Dictionary<string, string> companyOrUserSettings, string settingKey, out string result)
        {
            result = null;
            return !companyOrUserSettings.IsNullOrEmpty()
                   && companyOrUserSettings.TryGetValue(settingKey, out result);
        }

        /// <summary>
        /// Returns an empty list when the partner has no non-blank
        /// ActivatedDefaultExportFormatForCompanies; otherwise the deserialized list as given.
        /// </summary>
        public static List<AExportFormat> GetDefaultExportFormatForCompaniesFromPartnerSettings(Dictionary<string, string> partnerSettings)
        {
            var defaultExportFormats = new List<AExportFormat>();

            if (HasDefaultExportFormatsForCompanies(partnerSettings, out var defaultExportFormatsStr))
            {
                defaultExportFormats = defaultExportFormatsStr.FromSerializedString<List<AExportFormat>>();
            }

            return defaultExportFormats;
        }
        /// <summary>
        /// A null list removes the key from the partner dictionary; any other list, an empty one
        /// included, is stored as indented serialized text.
        /// </summary>
        public static void SetDefaultExportFormatForCompaniesToPartnerSettings(Dictionary<string, string> partnerSettings, List<AExportFormat> defaultExportFormats)
        {
            if (defaultExportFormats == null)
            {
                partnerSettings.Remove("ActivatedDefaultExportFormatForCompanies");
                return;
            }

            partnerSettings["ActivatedDefaultExportFormatForCompanies"] =
                defaultExportFormats.ToSerializedString(
                    serializationType: SerializationType.DotNetIndentedSerialization);
        }

        /// <summary>
        /// The out string is null when the key is missing and may be blank when false is returned.
        /// </summary>
        public static bool HasDefaultExportFormatsForCompanies(Dictionary<string, string> partnerSettings, out string defaultExportFormatsStr)
        {
            return TryGetSettingByKey(partnerSettings, "ActivatedDefaultExportFormatForCompanies", out defaultExportFormatsStr)
                   && !string.IsNullOrWhiteSpace(defaultExportFormatsStr);
        }

        /// <summary>
        /// Returns a new list on each call. The invoice list holds field-level keys such as
        /// HideForeignVat and AccountingCountryIsUserLocalCountry, which GetCategoryFieldState and
        /// GetAccountingCountryCode read.
        /// </summary>
        public static List<string> GetSettingsForValidator(bool isForInvoiceValdiation)
        {
            if (!isForInvoiceValdiation)
            {
                return new List<string> {
                    "HasAdvances",
                    "HasMissionOrder",
                    "HasPurchasing",
                    "HasWorkflowByRules",
                    "AccountantCanArchive",
                    "AccountantCanEditInvoices",
                    "ReviewerCanEditInvoices",
                    "ManagerCanEditInvoices",
                    "AdminCanEditVCards",
                    "ValidatorCanEditVCards"
                };
            }
            return new List<string> {
                "HasBillableToClientField",
                "HasReimbursableField",
                "CanUpdateValueInCurrency",
                "IsPurchasePaidByDefault",
                "HasOCRCustomFields",
                "FkHasReimbursableField",
                "HideForeignVat",
                "AccountingCountryIsUserLocalCountry"
            };
        }

        public static bool HasMileagePerPeriod(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "HasMileagePerPeriod");

        /// <summary>
        /// A present blank value gives All; a missing key leaves the text null, the parse fails and
        /// All is returned too, as it is for unknown names.
        /// </summary>
        public static AllowedContactTypeToAddByEmployee GetAllowedContactTypeToAddByEmployee(Dictionary<string, string> companySettings)
        {
            if (companySettings != null)
            {
                if (companySettings.TryGetValue("AllowedContactTypeToAddByEmployee", out var allowedContacts)
                    && string.IsNullOrWhiteSpace(allowedContacts))
                {
                    return AllowedContactTypeToAddByEmployee.All;
                }

                if (Enum.TryParse(allowedContacts, out AllowedContactTypeToAddByEmployee allowedContactsEnum))
                    return allowedContactsEnum;
            }

            return AllowedContactTypeToAddByEmployee.All;
        }

        /// <summary>
        /// Add-contact actions are hidden only when the resolved type is None.
        /// </summary>
        public static bool ShouldHideAddContacts(Dictionary<string, string> companySettings)
        {
            return GetAllowedContactTypeToAddByEmployee(companySettings) == AllowedContactTypeToAddByEmployee.None;
        }

        /// <summary>
        /// The partner readers below compare with true ignoring case; a missing key gives false
        /// here and in the other readers that end with return false.
        /// </summary>
        public static bool HasClientNDFAccountsDetails(Dictionary<string, string> partnerSettings)
        {
            if (partnerSettings != null
                && partnerSettings.TryGetValue("ClientNDFAccountsDetails", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// Defaults to true when absent, but a present empty value gives false.
        /// </summary>
        public static bool HasCanModifyPrepaidUsersSetting(Dictionary<string, string> partnerSettings)
        {
            if (partnerSettings != null
                && partnerSettings.TryGetValue("CanModifyPrepaidUsers", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        /// <summary>
        /// Partner-level company features default to true through the bool overload, so an empty
        /// value also enables them.
        /// </summary>
        public static bool PartnerCompaniesHaveBIReports(Dictionary<string, string> partnerSettings)
            => HasSetting(partnerSettings, "CompaniesHaveBIReports", true);

        public static bool PartnerCompaniesHaveCommercialContactBouton(Dictionary<string, string> partnerSettings)
            => HasSetting(partnerSettings, "CompaniesHaveCommercialContactBouton", true);

        public static bool PartnerCompaniesHaveReferral(Dictionary<string, string> partnerSettings)
            => HasSetting(partnerSettings, "CompaniesHaveReferral", true);

        public static bool PartnerCompaniesHaveSocialSignInAndSignUp(Dictionary<string, string> partnerSettings)
            => HasSetting(partnerSettings, "CompaniesHaveSocialSignInAndSignUp", true);

        /// <summary>
        /// The caller may supply the default; UserHasTechnicalIntegration calls this with the
        /// company dictionary and the true default to seed the user-level reading.
        /// </summary>
        public static bool HasTechnicalIntegration(Dictionary<string, string> settings, bool defaultValue = true)
            => HasSetting(settings, "HasTechnicalIntegration", defaultValue);

        public static bool HasKillBillsIntegration(Dictionary<string, string> settings)
            => HasSetting(settings, "HasKillBillsIntegration", true);

        /// <summary>
        /// Any exception during deserialization is logged, and like a missing or blank value it
        /// yields Constants.DefaultODMCompanyPolicyConfiguration.
        /// </summary>
        public static MissionOrderCompanyPolicyConfig GetMissionOrderCompanyPolicy(this Dictionary<string, string> settings)
        {
            try
            {
                if (settings != null
                    && settings.TryGetValue("MissionOrderCompanyPolicyConfig",
                        out var missionOrderCompanyPolicyConfigString) && !string.IsNullOrWhiteSpace(missionOrderCompanyPolicyConfigString))
                {
                    return SerializationHelpers.FromSerializedString<MissionOrderCompanyPolicyConfig>(missionOrderCompanyPolicyConfigString);
                }
            }
            catch (Exception e)
            {
                Logger.TraceException(e, memberName: nameof(GetMissionOrderCompanyPolicy));
            }

            return NoteDeFraisPortable.Constants.DefaultODMCompanyPolicyConfiguration;
        }

        public static bool HasMandatoryTagsForAccoutantsSetting(Dictionary<string, string> partnerSettings)
        {
            if (partnerSettings != null
                && partnerSettings.TryGetValue("MandatoryTagsForAccoutants", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }
        
        public static bool IsClientCodeMandatory(Dictionary<string, string> partnerSettings)
        {
            if (partnerSettings != null
                && partnerSettings.TryGetValue("IsClientCodeMandatory", out var configurationStr))
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            return false;
        }

        /// <summary>
        /// Defaults to true when absent, but a present empty value gives false;
        /// HasCollabCanAddOrUpdateCategories behaves the same.
        /// </summary>
        public static bool CollaboratorCanAddClient(Dictionary<string, string> partnerSettings)
        {
            if (partnerSettings != null
                && partnerSettings.TryGetValue("CollaboratorCanAddClient", out var configurationStr))
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            return true;
        }

        public static bool HasCollabCanAddOrUpdateCategories(Dictionary<string, string> partnerSettings)
        {
            if (partnerSettings != null
                && partnerSettings.TryGetValue("CollabCanAddOrUpdateCategories", out var configurationStr))
            {
                return configurationStr.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return true;
        }

        /// <summary>
        /// Compares string-overload HasSetting readings, so raw text that differs but reads the
        /// same counts as unchanged. Example: old key missing with no table entry reads true, and a
        /// new "" also reads true, so nothing changed; a new "false" does count.
        /// </summary>
        public static bool SettingHasChanged(Dictionary<string, string> newSettings, Dictionary<string, string> oldSettings, string setting)
        {
            return HasSetting(newSettings, setting) != HasSetting(oldSettings, setting);
        }

        /// <summary>
        /// Dictionary.Add throws if settingsToCheck repeats a name that changed, because the same
        /// key would be added twice.
        /// </summary>
        public static bool SettingsHasChanged(Dictionary<string, string> newConfiguration, Dictionary<string, string> oldConfiguration, string[] settingsToCheck, out Dictionary<string, string> changedSettings)
        {
            changedSettings = new Dictionary<string, string>();
            // The recorded value comes from newConfiguration, null when it lacks the key. The
            // comparison uses HasSetting, so a missing key compares by its default.
            foreach (var settingName in settingsToCheck)
                if (SettingHasChanged(newConfiguration, oldConfiguration, settingName))
                    changedSettings.Add(settingName, GetSettingValue(newConfiguration, settingName));

            // True when at least one listed key changed; changedSettings is an empty dictionary,
            // not null, when none did.
            return changedSettings.Any();
        }

        /// <summary>
        /// Boolean settings are rendered as "True" or "False" through their own readers, so their
        /// defaults apply; CompanyTheme and CanViewEmployeePaymentInstruments return the raw text
        /// or null. HasLegalStorage reads the partner HasLegalStorage key through
        /// PartnerHasCDCConfiguration, and any unlisted key gives "False".
        /// </summary>
        public static string GetCommonPartnerAndCompanySettingValue(Dictionary<string, string> configurationSetting, string settingKey)
        {
            switch (settingKey)
            {
                case "AdminCanArchive":
                    return AdminCanArchive(configurationSetting).ToString(CultureInfo.InvariantCulture);
                case "HasFraudDetection":
                    return HasFraudDetection(configurationSetting).ToString(CultureInfo.InvariantCulture);
                case "CanAddProPaymentInstrument":
                    return CanAddProPaymentInstrument(configurationSetting).ToString(CultureInfo.InvariantCulture);
                case "HasLegalStorage":
                    return PartnerHasCDCConfiguration(configurationSetting).ToString(CultureInfo.InvariantCulture);
                case "HasAllowEmailsIfNotProd":
                    return HasAllowEmailsIfNotProd(configurationSetting).ToString(CultureInfo.InvariantCulture);
                case "CompaniesHaveBIReports":
                    return PartnerCompaniesHaveBIReports(configurationSetting).ToString(CultureInfo.InvariantCulture);
                case "CompaniesHaveReferral":
                    return PartnerCompaniesHaveReferral(configurationSetting).ToString(CultureInfo.InvariantCulture);
                case "CompanyTheme":
                    return SettingsHelpers.GetSettingValue(configurationSetting, "CompanyTheme");
                case "CanViewEmployeePaymentInstruments":
                    return SettingsHelpers.GetSettingValue(configurationSetting, "CanViewEmployeePaymentInstruments");
            }

            return bool.FalseString;
        }

        public static decimal? GetMobilityAllowanceSetting(Dictionary<string, string> companySettings, int yearToUse)
        {
            if (companySettings != null
                && companySettings.TryGetValue("MobilityAllowance", out var historicalMobilityAllowanceStr)
                && !string.IsNullOrWhiteSpace(historicalMobilityAllowanceStr))
            {
                // The stored value is a serialized map from year to amount; any deserialization or
                // lookup failure is logged and gives null.
                try
                {
                    // An empty stored map gives 0 rather than null, because FirstOrDefault on an
                    // empty sequence yields the default pair, whose key and value are both 0.
                    var mobilityAllowanceDictionary = historicalMobilityAllowanceStr.FromSerializedString<Dictionary<int, decimal>>();
                    if (mobilityAllowanceDictionary.TryGetValue(yearToUse, out var currentYearMobilityAllowance))
                    {
                        return currentYearMobilityAllowance;
                    }

                    // This relies on the integer year keys. Example: the stored {2020:100,
                    // 2022:120} gives 100 for 2021 and 120 for 2024, the value of the newest key
                    // below the year, and null for 2019, since 2019 is below the oldest key.
                    if (yearToUse < mobilityAllowanceDictionary.OrderBy(i => i.Key).FirstOrDefault().Key)
                    {
                        return null;
                    }

                    return mobilityAllowanceDictionary.Where(i => i.Key < yearToUse).OrderByDescending(i => i.Key).FirstOrDefault().Value;
                }
                catch (Exception ex)
                {
                    Logger.TraceException(ex, memberName: nameof(GetMobilityAllowanceSetting));
                    return null;
                }
            }

            return null;
        }

        public static bool HasImportCardSettingActivated(Dictionary<string, string> settings)
            => HasSetting(settings, "HasImportCard", false);

        public static bool HasSocialReason(this Dictionary<string, string> settings)
            => HasSetting(settings, "HasSocialReason", false);

        /// <summary>
        /// Returns the raw CustomSsoUrl text, or null when missing.
        /// </summary>
        public static string GetCustomSsoUrl(Dictionary<string, string> settings)
            => GetSettingValue(settings, "CustomSsoUrl");
        
        public static bool ShouldUseOcrGpt(Dictionary<string, string> settings)
           => HasSetting(settings, "ShouldUseOcrGpt", defaultValue: false);

        public static bool ShouldUseOcrGptForSpecificLanguages(Dictionary<string, string> settings)
           => HasSetting(settings, "ShouldUseOcrGptForSpecificLanguages", defaultValue: true);

        public static bool HasKilometersCovered(Dictionary<string, string> settings)
            => HasSetting(settings, "HasKilometersCovered", false);

        public static bool HasGuestsDuplicationDetection(Dictionary<string, string> settings)
            => HasSetting(settings, "HasGuestsDuplicationDetection", false);
        
        public static bool HasCorporateDocuments(Dictionary<string, string> settings)
            => HasSetting(settings, "HasCorporateDocuments", false);

        public static bool CanAddTransactionsWithDisabledCard(this Dictionary<string, string> settings)
            => HasSetting(settings, "CanAddTransactionsWithDisabledCard", false);

        public static bool ShowVatTaxableAmounts(Dictionary<string, string> settings)
            => HasSetting(settings, "ShowVatTaxableAmounts", false);

        public static bool HasExpenseTypeDetection(this Dictionary<string, string> settings)
            => HasSetting(settings, "HasExpenseType", false);

        public static bool HasBillingUsage(Dictionary<string, string> settings)
            => HasSetting(settings, "HasBillingUsage", false);

        public static bool ShowPerdiemDailyAllowanceRates(Dictionary<string, string> settings)
            => HasSetting(settings, "ShowPerdiemDailyAllowanceRates", false);

        public static bool OptimizeProjectsSync(Dictionary<string, string> settings)
            => HasSetting(settings, "OptimizeProjectsSync", false);

        /// <summary>
        /// A missing key or an unparseable value gives HIDDEN; the parse is case-sensitive.
        /// </summary>
        public static FieldStateEnum GetDepartureFieldState(this Dictionary<string, string> settings)
        {
            if (!settings.IsNullOrEmpty()
                && settings.TryGetValue("DepartureFieldState", out var resultValue)
                && Enum.TryParse(resultValue, out FieldStateEnum departureFieldState))
            {
                return departureFieldState;
            }

            return FieldStateEnum.HIDDEN;
        }

        public static bool HasSyncMileageStepsWithODM(this Dictionary<string, string> settings)
            => HasSetting(settings, "SyncMileageStepsWithODM", false);

        /// <summary>
        /// With subsidiaries and invoices, the result is true when any invoice's subsidiary
        /// settings enable manual consumption advances, and the parent's own flag is not read in
        /// that case. A null invoice gives a null dictionary, which reads as false; without
        /// subsidiaries or invoices the parent's flag decides.
        /// </summary>
        public static bool SubsidiaryHasManualConsumptionAdvance(
            Dictionary<string, string> companyConfigSettings,
            List<ExtendedInvoiceWithUserDetails> extendedInvoiceList)
        {
            if (SettingsHelpers.HasSubsidiaryCompany(companyConfigSettings)
                && !extendedInvoiceList.IsNullOrEmpty())
            {
                var differentUserCompanyConfig = extendedInvoiceList
                    .Any(invoice =>
                        SettingsHelpers.HasManualConsumptionAdvance(invoice?.CompanySubsidiaryConfigSettings)
                    );

                return differentUserCompanyConfig;
            }

            return SettingsHelpers.HasManualConsumptionAdvance(companyConfigSettings);
        }

        public static bool CanEmployeesRecallReports(Dictionary<string, string> companySettings)
            => HasSetting(companySettings, "EmployeesCanRecallReports", false);

        /// <summary>
        /// Splits on commas, trims each part and keeps only non-blank parts that pass IsValidEmail;
        /// a missing setting gives string.Empty, which leaves an empty sequence.
        /// </summary>
        public static IEnumerable<string> GetEmailListFromSetting(Dictionary<string, string> companySettings, string settingName)
        {
            var mailList = GetSettingByName(companySettings, settingName);

            return mailList?.Split(',')
                   .Select(mail => mail.Trim())
                   .Where(mail => !string.IsNullOrWhiteSpace(mail) && mail.IsValidEmail())
                   ?? Enumerable.Empty<string>();
        }

        public static bool CanUseGps(Dictionary<string, string> settings)
            => HasSetting(settings, "CanUseGps", true);

        public static bool CanUseOldApp(Dictionary<string, string> settings)
            => HasSetting(settings, "CanUseOldApp", true);

        public static bool CanUseNewApp(this Dictionary<string, string> settings)
            => HasSetting(settings, "CanUseNewApp", false);

        /// <summary>
        /// Guid.Empty stands for no main account when the value is missing, blank or not a GUID.
        /// </summary>
        public static Guid GetMainAccountCompanyId(Dictionary<string, string> companySettings)
        {
            if (companySettings != null
                && companySettings.TryGetValue("MainAccountCompanyId", out var confValue)
                && !string.IsNullOrWhiteSpace(confValue)
                && Guid.TryParse(confValue, out var mainAccountCompanyId))
            {
                return mainAccountCompanyId;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Off by default through the bool overload, so a missing key or empty value gives false.
        /// </summary>
        public static bool CanViewEmployeePaymentInstruments(Dictionary<string, string> settings)
            => HasSetting(settings, "CanViewEmployeePaymentInstruments", false);
        #endregion CompanyConfigurationKeyExtractor
    }
}
