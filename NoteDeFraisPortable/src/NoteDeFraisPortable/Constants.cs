/*
 * Holds the setting keys for the localized labels and grammatical gender of six custom field
 * kinds, along with two lookups that turn a field kind and a language code into one of those keys.
 * It also keeps per-language email template values and a list of mail service domains read from an
 * embedded JSON resource, plus nested classes of fixed strings used as event names, message keys,
 * query parameters and labels. Static readonly fields in this file are set at type initialization
 * in textual order, before any method here runs. GetEmailTemplateConstants only chooses among the
 * four email dictionaries built then, and the two key lookups build a fresh map on each call and
 * share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bratera.Foundations.ExchangeRates;
using Bratera.Service.Common;
using Newtonsoft.Json;
using System.Reflection;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Model.Payment;

namespace NoteDeFraisPortable
{
    public static partial class Constants
    {
        /// <summary>
        /// Every field kind has one key pattern, "&lt;Field&gt;FieldName_&lt;LANG&gt;" for the
        /// label and "Is&lt;Field&gt;FieldNameMasculine_&lt;LANG&gt;" for the gender flag; labels
        /// exist in FR and EN, gender flags in FR, EN and ES.
        /// </summary>
        public const string ReportFieldNameFR = "ReportFieldName_FR";
        public const string ReportFieldNameEN = "ReportFieldName_EN";
        public const string IsReportFieldNameMasculineFR = "IsReportFieldNameMasculine_FR";
        public const string IsReportFieldNameMasculineEN = "IsReportFieldNameMasculine_EN";
        public const string IsReportFieldNameMasculineES = "IsReportFieldNameMasculine_ES";

        /// <summary>
        /// Project keys follow the same pattern; GetFieldNameKey(CustomFieldName.Project, "en")
        /// returns "ProjectFieldName_EN".
        /// </summary>
        public const string ProjectFieldNameFR = "ProjectFieldName_FR";
        public const string ProjectFieldNameEN = "ProjectFieldName_EN";
        public const string IsProjectFieldNameMasculineFR = "IsProjectFieldNameMasculine_FR";
        public const string IsProjectFieldNameMasculineEN = "IsProjectFieldNameMasculine_EN";
        public const string IsProjectFieldNameMasculineES = "IsProjectFieldNameMasculine_ES";

        /// <summary>
        /// Employee keys, read by both lookups through CustomFieldName.Employee.
        /// </summary>
        public const string EmployeeFieldNameFR = "EmployeeFieldName_FR";
        public const string EmployeeFieldNameEN = "EmployeeFieldName_EN";
        public const string IsEmployeeFieldNameMasculineFR = "IsEmployeeFieldNameMasculine_FR";
        public const string IsEmployeeFieldNameMasculineEN = "IsEmployeeFieldNameMasculine_EN";
        public const string IsEmployeeFieldNameMasculineES = "IsEmployeeFieldNameMasculine_ES";

        /// <summary>
        /// Manager keys, read through CustomFieldName.Manager.
        /// </summary>
        public const string ManagerFieldNameFR = "ManagerFieldName_FR";
        public const string ManagerFieldNameEN = "ManagerFieldName_EN";
        public const string IsManagerFieldNameMasculineFR = "IsManagerFieldNameMasculine_FR";
        public const string IsManagerFieldNameMasculineEN = "IsManagerFieldNameMasculine_EN";
        public const string IsManagerFieldNameMasculineES = "IsManagerFieldNameMasculine_ES";

        /// <summary>
        /// Mission order keys; unlike the MissionOrder constant below, these use Pascal case inside
        /// the key text.
        /// </summary>
        public const string MissionOrderFieldNameFR = "MissionOrderFieldName_FR";
        public const string MissionOrderFieldNameEN = "MissionOrderFieldName_EN";
        public const string IsMissionOrderFieldNameMasculineFR = "IsMissionOrderFieldNameMasculine_FR";
        public const string IsMissionOrderFieldNameMasculineEN = "IsMissionOrderFieldNameMasculine_EN";
        public const string IsMissionOrderFieldNameMasculineES = "IsMissionOrderFieldNameMasculine_ES";

        /// <summary>
        /// Proof keys; GetIsFieldNameMasculineKey(CustomFieldName.Proof, "es") returns
        /// "IsProofFieldNameMasculine_ES".
        /// </summary>
        public const string ProofFieldNameFR = "ProofFieldName_FR";
        public const string ProofFieldNameEN = "ProofFieldName_EN";
        public const string IsProofFieldNameMasculineFR = "IsProofFieldNameMasculine_FR";
        public const string IsProofFieldNameMasculineEN = "IsProofFieldNameMasculine_EN";
        public const string IsProofFieldNameMasculineES = "IsProofFieldNameMasculine_ES";

        /// <summary>
        /// nameof yields the identifier's own text, so each of these three constants equals its
        /// name, for example System is "System".
        /// </summary>
        public const string NoteDeFraisPortable = nameof(NoteDeFraisPortable);
        public const string Newtonsoft = nameof(Newtonsoft);
        public const string System = nameof(System);

        /// <summary>
        /// Built once at type initialization, so the localized names reflect the resources
        /// available when Constants is first touched.
        /// </summary>
        public static readonly Dictionary<string,object> EmailConstantsDE = new Dictionary<string, object>
        {
            { PrirenorConstants.ProductName, Bratera.Common.Localization.Localization.GetCultureString( PrirenorConstants.ProductName, PluginContext.GermanLanguageCulture)},
            { BrateraConstants.CompanyName, Bratera.Common.Localization.Localization.GetCultureString( BrateraConstants.CompanyName, PluginContext.GermanLanguageCulture)},
            { "Bratera.Support.Address", "support@bratera.example" }
        };

        /// <summary>
        /// Same three entries as the German dictionary, resolved for the English culture;
        /// GetEmailTemplateConstants returns it for "en" and for every code it does not match.
        /// </summary>
        public static readonly Dictionary<string,object> EmailConstantsEN = new Dictionary<string, object>
        {
            { PrirenorConstants.ProductName, Bratera.Common.Localization.Localization.GetCultureString( PrirenorConstants.ProductName, PluginContext.EnglishLanguageCulture)},
            { BrateraConstants.CompanyName, Bratera.Common.Localization.Localization.GetCultureString( BrateraConstants.CompanyName, PluginContext.EnglishLanguageCulture)},
            { "Bratera.Support.Address", "support@bratera.example" }
        };

        /// <summary>
        /// French values, returned for "fr" in any letter case.
        /// </summary>
        public static readonly Dictionary<string, object> EmailConstantsFR = new Dictionary<string, object>
        {
            { PrirenorConstants.ProductName, Bratera.Common.Localization.Localization.GetCultureString( PrirenorConstants.ProductName, PluginContext.FrenchLanguageCulture) },
            { BrateraConstants.CompanyName, Bratera.Common.Localization.Localization.GetCultureString( BrateraConstants.CompanyName, PluginContext.FrenchLanguageCulture)},
            { "Bratera.Support.Address", "support@bratera.example" }
        };

        /// <summary>
        /// Spanish values, reached through the ObjectDEPronoun case of GetEmailTemplateConstants.
        /// </summary>
        public static readonly Dictionary<string, object> EmailConstantsES = new Dictionary<string, object>
        {
            { PrirenorConstants.ProductName, Bratera.Common.Localization.Localization.GetCultureString( PrirenorConstants.ProductName, PluginContext.SpanishLanguageCulture)},
            { BrateraConstants.CompanyName, Bratera.Common.Localization.Localization.GetCultureString( BrateraConstants.CompanyName, PluginContext.SpanishLanguageCulture)},
            { "Bratera.Support.Address", "support@bratera.example" }
        };

        /// <summary>
        /// Loaded during static initialization; if the embedded resource is missing or malformed,
        /// the first access to Constants fails with a type initialization error.
        /// </summary>
        public static readonly List<string> SpamAndTemporaryMailServices = GetSpamAndTemporaryMailServices();

        #region SWAN

        /// <summary>
        /// Card spending limits. The underscore in 60_000m only groups digits, so both amounts are
        /// sixty thousand as decimals.
        /// </summary>
        public static class SwanLimits
        {
            /// <summary>
            /// Period the default card limit applies to.
            /// </summary>
            public const SpendingLimitPeriod DefaultLimitPeriod = SpendingLimitPeriod.Monthly;
            /// <summary>
            /// Card default and the overall maximum are the same, so a default card starts at the
            /// ceiling.
            /// </summary>
            public const decimal DefaultMonthlyLimitForCards = 60_000m;
            public const decimal MaximumLimitAmount = 60_000m;
        }

        #endregion

        /// <summary>
        /// Validate Report/Project/Employee/Manager/MissionOrder Field name
        /// VS
        /// CC HTML Template custom fields name
        /// -> make sure they are supported
        /// -> get localized name
        /// </summary>
        /// <param name="customFieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string GetFieldNameKey(CustomFieldName customFieldName, string language)
        {
            // The map is rebuilt on every call and matches the language code case-insensitively,
            // so "fr", "Fr" and "FR" all resolve to the same key.
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Only FR and EN names exist per field; any other language, including ES, falls
            // through to null.
            switch (customFieldName)
            {
                // Each case fills the map with the FR and EN label keys of one field kind; for
                // example (Report, "FR") gives "ReportFieldName_FR".
                case CustomFieldName.Report:
                    map["FR"] = ReportFieldNameFR;
                    map["EN"] = ReportFieldNameEN;
                    break;
                case CustomFieldName.Project:
                    map["FR"] = ProjectFieldNameFR;
                    map["EN"] = ProjectFieldNameEN;
                    break;
                case CustomFieldName.Employee:
                    map["FR"] = EmployeeFieldNameFR;
                    map["EN"] = EmployeeFieldNameEN;
                    break;
                case CustomFieldName.Manager:
                    map["FR"] = ManagerFieldNameFR;
                    map["EN"] = ManagerFieldNameEN;
                    break;
                case CustomFieldName.MissionOrder:
                    map["FR"] = MissionOrderFieldNameFR;
                    map["EN"] = MissionOrderFieldNameEN;
                    break;
                case CustomFieldName.Proof:
                    map["FR"] = ProofFieldNameFR;
                    map["EN"] = ProofFieldNameEN;
                    break;
                // An unlisted field kind leaves the map empty, so the lookup below returns null
                // for every language.
                default:
                    break;
            }

            // A null return means the field or language is not supported; callers must handle it
            // rather than expect an English fallback.
            return map.TryGetValue(language, out var value) ? value : null;
        }

        /// <summary>
        /// Same lookup as GetFieldNameKey, but ES is also covered, so a Spanish gender flag can
        /// exist without a Spanish field name.
        /// </summary>
        public static string GetIsFieldNameMasculineKey(CustomFieldName customFieldName, string language)
        {
            // A new case-insensitive map on each call, as in GetFieldNameKey, so "es" and "ES"
            // both hit the ES entry.
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Cases here run in a different order than in GetFieldNameKey, but a switch picks just
            // one case, so the order does not change any result.
            switch (customFieldName)
            {
                case CustomFieldName.Report:
                    map["FR"] = IsReportFieldNameMasculineFR;
                    map["EN"] = IsReportFieldNameMasculineEN;
                    map["ES"] = IsReportFieldNameMasculineES;
                    break;
                case CustomFieldName.MissionOrder:
                    map["FR"] = IsMissionOrderFieldNameMasculineFR;
                    map["EN"] = IsMissionOrderFieldNameMasculineEN;
                    map["ES"] = IsMissionOrderFieldNameMasculineES;
                    break;
                case CustomFieldName.Proof:
                    map["FR"] = IsProofFieldNameMasculineFR;
                    map["EN"] = IsProofFieldNameMasculineEN;
                    map["ES"] = IsProofFieldNameMasculineES;
                    break;
                case CustomFieldName.Project:
                    map["FR"] = IsProjectFieldNameMasculineFR;
                    map["EN"] = IsProjectFieldNameMasculineEN;
                    map["ES"] = IsProjectFieldNameMasculineES;
                    break;
                case CustomFieldName.Employee:
                    map["FR"] = IsEmployeeFieldNameMasculineFR;
                    map["EN"] = IsEmployeeFieldNameMasculineEN;
                    map["ES"] = IsEmployeeFieldNameMasculineES;
                    break;
                case CustomFieldName.Manager:
                    map["FR"] = IsManagerFieldNameMasculineFR;
                    map["EN"] = IsManagerFieldNameMasculineEN;
                    map["ES"] = IsManagerFieldNameMasculineES;
                    break;
                // No keys for an unlisted field kind, which makes the result null.
                default:
                    break;
            }

            // Unknown field kinds and languages other than FR, EN and ES return null.
            return map.TryGetValue(language, out var value) ? value : null;
        }

        /// <summary>
        /// The path is appended with no separator, so webSiteUrl must end with "/". "FR" leads to
        /// "fr/cgu", while "de" or "es" lead to "en/tou".
        /// </summary>
        public static string GetTermsOfServiceLink(string language, string webSiteUrl)
        {
            // Any language other than "fr" gets the English page; a null language throws here.
            return language.Equals("fr", StringComparison.OrdinalIgnoreCase)
                    ? webSiteUrl + "fr/cgu"
                    : webSiteUrl + "en/tou";
        }

        /// <summary>
        /// Fixed country-level locations built once and shared by every reader.
        /// </summary>
        public static class Locations
        {
            /// <summary>
            /// Region-level locations for Austria and Luxembourg, flagged by the fourth constructor
            /// argument.
            /// </summary>
            public static readonly ExtendedLocation AustriaRegion = new ExtendedLocation("AT", null, null, true, null, null);
            /// <summary>
            /// Built like the Austrian entry, with only the country code changed.
            /// </summary>
            public static readonly ExtendedLocation LuxembourgRegion = new ExtendedLocation("LU", null, null, true, null, null);
        }

        /// <summary>
        /// The German neuter object pronoun; it has the same text as the Spanish language code.
        /// </summary>
        public const string ObjectDEPronoun = "es";

        /// <summary>
        /// Written in lower camel case, so an ordinal comparison with "MissionOrder" does not match
        /// it.
        /// </summary>
        public const string MissionOrder = "missionOrder";


        /// <summary>
        /// Hands back the shared static dictionary itself, so any entry a caller adds or changes
        /// affects every later use of that language's constants.
        /// </summary>
        public static System.Collections.Generic.IDictionary<string, object> GetEmailTemplateConstants(string lang)
        {
            // A null lang throws, and any unmatched code falls back to the English constants.
            switch (lang.ToLowerInvariant())
            {
                // Matching happens after ToLowerInvariant, so "FR" counts as French, but a culture
                // such as "fr-FR" matches no case and gets the English constants.
                case "fr":
                    return EmailConstantsFR;
                case "en":
                    return EmailConstantsEN;
                // ObjectDEPronoun holds "es", so this case matches Spanish; changing that constant
                // silently changes which language reaches this branch.
                case ObjectDEPronoun:
                    return EmailConstantsES;
                // German is matched only by its two-letter code "de".
                case "de":
                    return EmailConstantsDE;
            }

            // Fallback for every code that matches no case above.
            return EmailConstantsEN;
        }

        /// <summary>
        /// Reads the whole resource as text and deserializes it as a JSON array of strings:
        /// ["a.test","b.test"] gives a list of two. Its only caller shown is the
        /// SpamAndTemporaryMailServices initializer.
        /// </summary>
        private static List<string> GetSpamAndTemporaryMailServices()
        {
            string JsonFromJsonFileAsString;
            // The assembly that declares Constants, so the JSON file has to be embedded in this
            // project and not in a referenced one.
            var assembly = typeof(Constants).GetTypeInfo().Assembly;
            // The resource name must match the assembly's default namespace and folder path
            // exactly, or the stream is null and the reader constructor throws.
            using (var stream = assembly.GetManifestResourceStream("NoteDeFraisPortable.StaticData." + "SpamAndTemporaryMailServices" + ".json"))
            {
                // The nested using blocks dispose the reader first and the stream after it;
                // StreamReader detects a byte order mark and otherwise reads UTF-8.
                using (var reader = new StreamReader(stream))
                {
                    JsonFromJsonFileAsString = reader.ReadToEnd();
                }
            }

            // Returns null if the file holds JSON null, so callers of the list must not assume it
            // is non-null.
            return JsonConvert.DeserializeObject<List<string>>(JsonFromJsonFileAsString);
        }

        /// <summary>
        /// Declared static readonly instead of const, so unlike the other nested classes these
        /// names cannot be used as switch case labels or attribute arguments.
        /// </summary>
        public static class EmailTemplate
        {
            /// <summary>
            /// Five automatic mission replies: success for a new mission, success for an update,
            /// and three failure causes (inactive user, hidden mission setting, status other than
            /// draft).
            /// </summary>
            public static readonly string AutoResponseMissionTreatmentCompleted = "AutoResponseMissionTreatmentCompleted";
            public static readonly string AutoResponseUpdateMissionTreatmentCompleted = "AutoResponseUpdateMissionTreatmentCompleted";
            public static readonly string AutoResponseMissionTreatmentFailedBecauseOfInactiveUser = "AutoResponseMissionTreatmentFailedBecauseOfInactiveUser";
            public static readonly string AutoResponseMissionTreatmentFailedBecauseOfMissionSettingHidden = "AutoResponseMissionTreatmentFailedBecauseOfMissionSettingHidden";
            public static readonly string AutoResponseMissionTreatmentFailedBecauseOfNotDraftStatus = "AutoResponseMissionTreatmentFailedBecauseOfNotDraftStatus";

            /// <summary>
            /// Template name for a notification about an insurance claim.
            /// </summary>
            public static readonly string InsuranceClaimNotification = "InsuranceClaimNotification";
        }

        /// <summary>
        /// Property names made with nameof, so renaming an identifier changes the key that gets
        /// sent; isSocialAuth and socialAuthprovider keep their lower-case first letters.
        /// </summary>
        public static class AppCenterProperties
        {
            public const string Email = nameof(Email);
            public const string ResultCode = nameof(ResultCode);
            public const string Country = nameof(Country);
            public const string Currency = nameof(Currency);
            public const string Language = nameof(Language);
            public const string UserMessage = nameof(UserMessage);
            public const string isSocialAuth = nameof(isSocialAuth);
            public const string socialAuthprovider = nameof(socialAuthprovider);
        }

        public static class BaseResponseDetails
        {
            /// <summary>
            /// Response detail texts are returned as-is, so their wording is visible to callers.
            /// </summary>
            public const string TransactionDoesNotBelongToCompany = "the transaction does not belong to the Company";
            public const string TransactionDoesNotBelongToUser = "the transaction does not belong to the User";
            public const string CallerIsNotAdminOrUser = "caller Should Be an admin or a User";
        }

        /// <summary>
        /// Budget strings in three groups: dotted message keys, card-link event labels and
        /// notification event names.
        /// </summary>
        public static class Budget
        {
            public static class Info
            {
                /// <summary>
                /// Dotted keys in the same form as the UserMessage keys.
                /// </summary>
                public const string ApprovedOrPending = "budgetInfo.approvedOrPending";
                public const string NoBudget = "budgetInfo.noBudgetFound";
            }

            public static class LinkBudgetToCard
            {
                /// <summary>
                /// nameof of the enclosing class gives "LinkBudgetToCard". ManualLink and AutoLink
                /// record how the link was made.
                /// </summary>
                public const string EventName = nameof(LinkBudgetToCard);
                public const string ManualLink = "Manual";
                public const string AutoLink = "Auto";
            }

            public static class Notification
            {
                /// <summary>
                /// Event names spelled out as literals, each ending in "Event".
                /// </summary>
                public const string RecurringBudgetRenewedEvent = "RecurringBudgetRenewedEvent";
                public const string BulkBudgetsApprovedEmailsEvent = "BulkBudgetsApprovedEmailsEvent";
            }
        }

        public static class BudgetImports
        {
            /// <summary>
            /// Import column headers must match the spreadsheet text exactly, including the
            /// apostrophe and the currency suffix.
            /// </summary>
            public const string UserOrGroupColumnName = "User's Mail or Group Name";
            public const string AmountColumnName = "Amount (EUR)";
        }

        /// <summary>
        /// Two dotted export keys for the manager link and the admin link, plus a plain flag name,
        /// BudgetIsLinked.
        /// </summary>
        public static class EmailBudgetLink
        {
            public const string ManagerBudgetLink = "export.linkBudgetDetails";
            public const string AdminBudgetLink = "export.linkBudgetDetailsForAdmin";
            public const string BudgetIsLinked = "BudgetIsLinked";
        }

        public static class GrowthService
        {
            /// <summary>
            /// Prefix of the GrowthService log entries.
            /// </summary>
            public const string LoggerPrefix = "GrowthService";
        }

        public static class Navigation
        {
            /// <summary>
            /// Path-like resource name under "NavigationBar".
            /// </summary>
            public const string Send = "NavigationBar/ic_send";
        }

        /// <summary>
        /// Ids of two notification action buttons; they have to differ so the two actions can be
        /// told apart.
        /// </summary>
        public static class NotificationActionButtonId
        {
            public const string ScanNow = "scanNowActionId";
            public const string DoItLater = "doItLaterActionId";
        }

        public static class PaymentInstruments
        {
            /// <summary>
            /// nameof gives "Apple".
            /// </summary>
            public const string Apple = nameof(Apple);
        }

        /// <summary>
        /// Lower snake case values, for example "sepa_debit", not Pascal case enum names.
        /// </summary>
        public static class StripePaymentMethodTypes
        {
            public const string Card = "card";
            public const string SepaDebit = "sepa_debit";
        }

        /// <summary>
        /// Host name parts for onboarding and banking calls.
        /// </summary>
        public static class SwanBaseUri
        {
            public const string Onboarding = "onboarding";
            public const string ApiBanking = "api.banking";
        }

        /// <summary>
        /// Path segments of the onboarding steps; the two organisation steps differ only in their
        /// numeric suffix.
        /// </summary>
        public static class SwanOnboardingEndpointSteps
        {
            public const string Organisation1 = "organisation-1";
            public const string Organisation2 = "organisation-2";
            public const string Finalize = "finalize";
        }

        /// <summary>
        /// nameof keeps the exact case, so the values are "Expert", "PVID" and "QES".
        /// </summary>
        public static class SwanOnboardingIdentificationLevelQueryValues
        {
            public const string Expert = nameof(Expert);
            public const string PVID = nameof(PVID);
            public const string QES = nameof(QES);
        }

        /// <summary>
        /// Query parameter names written in lower camel case.
        /// </summary>
        public static class SwanOnboardingQueryParams
        {
            public const string IdentificationLevel = "identificationLevel";
            public const string OnboardingId = "onboardingId";
            public const string ProjectId = "projectId";
        }

        /// <summary>
        /// Role names equal to their identifiers through nameof.
        /// </summary>
        public static class SwanPaymentRoles
        {
            public const string CanInitiatePayments = nameof(CanInitiatePayments);
            public const string CanManageMemberships = nameof(CanManageMemberships);
            public const string CanViewAccount = nameof(CanViewAccount);
        }

        /// <summary>
        /// Webhook event prefixes, log labels and key names for transaction data.
        /// </summary>
        public static class SwanWebhook
        {
            public const string EventPrefix = "HandleWebhook";
            public const string EventTransactionPrefix = "PaymentTransactionEvent";
            public const string PaymentBrainProblemPrefix = "PaymentBrainProblemEvent";
            /// <summary>
            /// Label start compared as text, without a trailing space.
            /// </summary>
            public const string FeeLabelPrefix = "Fee on";
            public const string LinkTransaction = "LinkTransaction";
            public const string AuthorizationWarning = "InvalidAuthorizationWarning";
            /// <summary>
            /// Key names for the transaction id and the transaction side.
            /// </summary>
            public const string TransactionIdKey = "TransactionId";
            public const string TransactionSide = "TransactionSide";

            public static class BrateraCardNotification
            {
                public const string ActivateCardReminder = "ActivateCardReminder";
            }

            /// <summary>
            /// Transaction states made with nameof, so each value is the Pascal case word itself,
            /// such as "Booked".
            /// </summary>
            public static class TransactionAction
            {
                public const string Pending = nameof(Pending);
                public const string Booked = nameof(Booked);
                public const string Rejected = nameof(Rejected);
                public const string Released = nameof(Released);
                public const string Upcoming = nameof(Upcoming);
            }

            /// <summary>
            /// Plain literals, identical to what nameof would give for each name.
            /// </summary>
            public static class WorkflowActions
            {
                public const string Updated = "Updated";
                public const string Bound = "Bound";
                public const string Created = "Created";
                public const string Disabled = "Disabled";
            }
        }

        /// <summary>
        /// Dotted localization keys. Failed and GenericOperationFailedKey are separate keys, and
        /// UnauthorizedExternalUser is a key as well despite having no Key suffix.
        /// </summary>
        public static class UserMessage
        {
            public const string Failed = "generic.failed";
            public const string InvalidInputKey = "generic.invalidInput";
            public const string CardNotFoundKey = "card.notFound";
            public const string NotAllowedKey = "all.notAllowed";
            public const string NotAdminKey = "all.notAdmin";
            public const string GenericOperationSuccessKey = "generic.operation.success";
            public const string GenericOperationFailedKey = "generic.operation.failed";
            public const string GenericOperationPartialSuccessKey = "generic.operation.partialSuccess";
            public const string GenericOperationNotAllowedKey = "generic.operation.notAllowed";
            public const string UnauthorizedExternalUser = "generic.externalUser.unauthorized.balance";
            public const string UpdateUserNotFound = "updateUser.notFound";
            public const string PublicApiTransactionsNotFoundKey = "publicApi.payment.noTransactionFound";
        }

        public static class UserSegments
        {
            /// <summary>
            /// Segment names in lower snake case.
            /// </summary>
            public const string PaymentFreeTrial = "payment_free_trial";
            public const string PaymentOnboarding = "payment_onboarding";
        }

        public static class WorkflowEvents
        {
            /// <summary>
            /// Prefix of the budget workflow events and the name of the Close event.
            /// </summary>
            public const string Prefix = "BudgetWorkflow";
            public const string Close = "Close";
        }
    }
}
