/*
 * Holds the view model's display rules, alert helpers and sign-up/login entry points. The rules
 * read the shared User, CompanySettings, CompanyFieldConfigurations and DelegatedAccesses state,
 * or JSON stored in device settings, to decide which fields, views and pages to show. The alert
 * helpers build localized messages through Device and hand follow-up actions to NavigationService.
 * The login paths obtain a user token (a stored offline user, a cookie session or an AAD JWT) and
 * pass a service call to DoTryLogin. Sign-up creates the company first and then runs
 * ProcessLoginResult so user state exists before the caller moves on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Common.Taxes;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.Logger;
using Bratera.Helpers;
using Bratera.Mobile;
using Bratera.Service;
using Bratera.Service.Api;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using LumenWorks.Framework.IO.Csv;
using Newtonsoft.Json;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.FieldSettings;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.WebService;
using PCLStorage;
using UserRightsEnum = Bratera.Service.Common.ModelExtensions.UserRightsEnum;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Returns true only when the domain is non-blank and contains the marker substring in any
        /// letter case; null or whitespace returns false before Contains is reached.
        /// </summary>
        public static bool IsAreasClient(string domainName)
        {
            return !string.IsNullOrWhiteSpace(domainName) && domainName.Contains("customer-domain.example", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsUserLanguageFrench()
        {
            return User.Language.ToLowerInvariant() == "fr";
        }

        /// <summary>
        /// Unlike IsUserLanguageFrench, the static-style Equals call returns false rather than
        /// dereferencing when User.Language is null.
        /// </summary>
        public bool IsFrenchLanguage()
        {
            return "FR".Equals(User.Language, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares the user's currency with the local currency from User.GetLocalCurrency ignoring
        /// case, so "eur" and "EUR" count as the same currency.
        /// </summary>
        public bool HasSameCurrencyAsCompany()
        {
            return User.Currency.Equals(User.GetLocalCurrency(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Follows transaction to invoice link to invoice; an empty Invoice_Id is treated as
        /// unmatched without a lookup, and the result is true only when the invoice exists and has
        /// a photo.
        /// </summary>
        public bool IsTransactionMatchedWithPhoto(Guid transactionId)
        {
            InvoiceTransaction invoiceTransaction = GetInvoiceTransactionByTransactionId(transactionId);

            Invoice invoice = null;

            if (invoiceTransaction != null && invoiceTransaction.Invoice_Id != Guid.Empty)
                invoice = GetInvoice(invoiceTransaction.Invoice_Id);

            return invoice != null && invoice.HasPhoto;
        }

        /// <summary>
        /// When no instrument is passed, falls back to the invoice's own instrument, but only if
        /// that instrument is an Advance. An advance instrument always hides the credit view;
        /// otherwise it shows for a negative invoice value (e.g. -12.50) or when any credit
        /// invoices exist.
        /// </summary>
        public bool ShouldDisplayCreditView(Invoice invoice, PaymentInstrument selectedPaymentInstrument)
        {
            if (selectedPaymentInstrument == null && invoice != null && invoice.PaymentInstrument_Id.HasValue)
            {
                selectedPaymentInstrument = PaymentInstruments?.FirstOrDefault(x => x.Id.Equals(invoice.PaymentInstrument_Id) && x.InstrumentType == PaymentInstrumentType.Advance);
            }

            if (selectedPaymentInstrument != null && selectedPaymentInstrument.InstrumentType == PaymentInstrumentType.Advance)
            {
                return false;
            }

            return (invoice != null && invoice.Value.HasValue && invoice.Value.Value < 0) || HasCreditInvoices();
        }

        /// <summary>
        /// Only ceiling-based rules allow exceptions, and only when AllowExceptions is explicitly
        /// true; a null flag counts as not allowed.
        /// </summary>
        public bool DoesRuleAllowExceptions(RulesResult ruleResult)
        {
            return ruleResult != null && ruleResult.RuleType == RuleType.ReimbursableByCeiling &&
                   ruleResult.AllowExceptions.HasValue && ruleResult.AllowExceptions.Value;
        }

        /// <summary>
        /// Both amounts are rounded for the user's currency before comparing, so values that round
        /// to the same amount count as equal; a missing value on either side returns false.
        /// </summary>
        public bool IsValueToReimburseDifferentFromRule(decimal? valueToReimburse, decimal? ruleBudget)
        {
            return ruleBudget.HasValue && valueToReimburse.HasValue &&
                    valueToReimburse.Value.GetRoundedValueFromCurrency(User.Currency) != ruleBudget.Value.GetRoundedValueFromCurrency(User.Currency);
        }

        /// <summary>
        /// A null invoice counts as editable, so a new invoice only depends on the rule allowing
        /// exceptions.
        /// </summary>
        public bool IsTotalToReimburseEnabled(RulesResult rulesResult, Invoice invoice)
        {
            return (invoice == null || !invoice.IsReadOnly) && DoesRuleAllowExceptions(rulesResult);
        }

        /// <summary>
        /// Uploaded and Uploading both mean the server has not finished with the invoice; a null
        /// invoice returns false.
        /// </summary>
        public static bool IsInvoiceNotReady(Invoice invoice)
        {
            return invoice != null && (invoice.State == InvoiceState.Uploaded || invoice.State == InvoiceState.Uploading);
        }

        /// <summary>
        /// The company setting is stored as a string; only "true" in any case enables the flag, and
        /// a missing key leaves the out value null, which returns false.
        /// </summary>
        public bool DisplayReimbursableFlag()
        {
            string isReimbursableFlagDisplayed;
            CompanySettings.TryGetValue("HasReimbursableField", out isReimbursableFlagDisplayed);

            return !string.IsNullOrEmpty(isReimbursableFlagDisplayed) && isReimbursableFlagDisplayed.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public bool DisplayAutoCropFlag()
        {
            return CompanySettings.HasAutoCrop();
        }

        /// <summary>
        /// The setting names one primitive category; the field is required when that name occurs as
        /// an ordinal substring of the category's PrimitiveCategories, e.g. setting "Meal" and
        /// categories "Meal,Hotel" gives true. selectedCategory must not be null.
        /// </summary>
        public bool InvoiceDescriptionFieldRequired(Category selectedCategory)
        {
            string descriptionMandatoryField;
            CompanySettings.TryGetValue("InvoiceDescriptionMandatoryField", out descriptionMandatoryField);

            return !string.IsNullOrEmpty(descriptionMandatoryField) && selectedCategory.PrimitiveCategories != null &&
                   selectedCategory.PrimitiveCategories.IndexOf(descriptionMandatoryField, StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Shown only for users whose local country is one of the four listed codes, and never for
        /// electric vehicles.
        /// </summary>
        public bool ShouldShowAdministrativePowerField(VehicleType vehicleType)
        {
            return IsUserLocalCountry(new List<string> { "FR", "GB", "MC", "IE" }) && vehicleType != VehicleType.Electric;
        }

        /// <summary>
        /// Same "true" test as DisplayReimbursableFlag, but the comparison uses the current
        /// culture.
        /// </summary>
        public bool MissionHasBudgetField()
        {
            string budgetField;
            CompanySettings.TryGetValue("HasMissionBudgetField", out budgetField);

            return !string.IsNullOrEmpty(budgetField) && budgetField.Equals("true", StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsMissionOrderContainer()
        {
            return CompanySettings.IsMissionOrderContainer();
        }

        /// <summary>
        /// The tuple must be non-null; the assignment is shown only when one exists and it carries
        /// a start/end date string.
        /// </summary>
        public bool ShouldDisplayVehicleAssignment(Tuple<ExtendedVehicle, ExtendedVehicleAssignment> tuple)
        {
            return tuple.Item2 != null && tuple.Item2.StartEndDateStr != null;
        }

        /// <summary>
        /// Requires a known photo source; when sharing files from web to mobile is turned off, only
        /// photos whose source is mobile may be seen.
        /// </summary>
        public bool AllowedToSeeInvoiceImage(PhotoSource? photoSource)
        {
            return photoSource.HasValue && (!NoFileShareFromWebToMobile() || photoSource.Value.IsPhotoSourceMobile());
        }

        /// <summary>
        /// A blank local currency reports no difference; otherwise the mileage currency is compared
        /// ignoring case.
        /// </summary>
        public bool IsUserLocalCurrencyDiffMileageCurrency(string mileageCurrency)
        {
            var localCurrency = User.GetLocalCurrency();
            return !string.IsNullOrWhiteSpace(localCurrency) &&
                   !localCurrency.Equals(mileageCurrency, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns whether any missions await the user and their count. Users with neither role
        /// skip the service call entirely.
        /// </summary>
        public async Task<Tuple<bool, int>> HasMissionsToValidate()
        {
            if (!User.IsManagerOrValidator && !IsReviewer())
            {
                return new Tuple<bool, int>(false, 0);
            }

            // Reviewers look for missions in the Valided state and managers or validators for
            // Validating; a user with both roles queries both states in one call.
            List<MissionState> missionStates = new List<MissionState>();

            if (IsReviewer())
            {
                missionStates.Add(MissionState.Valided);
            }

            if (User.IsManagerOrValidator)
            {
                missionStates.Add(MissionState.Validating);
            }

            try
            {
                HasMissionsToValidateResponse hasMissionsToValidate = await Service.HasCompanyMissions(User.UserToken, User.Company_Id, UserFunction.Validator,
                    new MissionFilters(missionStates: missionStates));

                // A failed response still yields false, while the count is taken from the response
                // as returned.
                return new Tuple<bool, int>(hasMissionsToValidate.IsSuccess && hasMissionsToValidate.MissionsCount > 0, hasMissionsToValidate.MissionsCount);
            }
            catch (Exception)
            {
                return new Tuple<bool, int>(false, 0);
            }
        }

        /// <summary>
        /// Fetches SSO settings and company theme for the mail in the current UI language, stores
        /// each SSO config on the device and applies or clears the theme.
        /// </summary>
        public async Task<BaseResponse<CompanyThemeAndSsoSettings>> GetCompanySsoConfigAndApplyCompanyThemeIfExisting(string userMail,
            CancellationToken cancellationToken = default)
        {
            BaseResponse<CompanyThemeAndSsoSettings> companyThemeResponse =
                await Service.GetCompanySsoSettingsAndCompanyTheme(userMail, GetLocContextToUse().UserLanguage, cancellationToken);

            // Cancellation is checked after the await, so a cancelled call returns Canceled even
            // when the server answered.
            if (cancellationToken.IsCancellationRequested)
            {
                return new BaseResponse<CompanyThemeAndSsoSettings>(ResultCodeEnum.Canceled, "Canceled by user");
            }

            CompanyThemeAndSsoSettings companyThemeAndSsoSettings = companyThemeResponse.ResultItem;

            // A failed call or a missing item is returned with the same code and message but no
            // result item.
            if (!companyThemeResponse.IsSuccess || companyThemeAndSsoSettings == null)
            {
                return new BaseResponse<CompanyThemeAndSsoSettings>(companyThemeResponse.ResultCode, companyThemeResponse.UserMessage);
            }

            // Each SSO config receives the tenant application id whose Type matches, or Guid.Empty
            // when none matches, and is stored as JSON under its type name; two configs of the
            // same type overwrite the same key, leaving the last one.
            if (companyThemeAndSsoSettings.SsoSignOnForwardingInformation.SsoSignOnConfigs != null)
            {
                foreach (SsoSignOnConfig ssoSignOnConfig in companyThemeAndSsoSettings.SsoSignOnForwardingInformation.SsoSignOnConfigs)
                {
                    Guid tenantApplicationId =
                        companyThemeAndSsoSettings.TenantApplicationIds?.FirstOrDefault(a => a.Type == ssoSignOnConfig.Type)?.TenantApplicationId ?? Guid.Empty;

                    ssoSignOnConfig.TenantApplicationId = tenantApplicationId;
                    GlobalDevice.SetSetting(ssoSignOnConfig.Type.ToString(), ssoSignOnConfig.JsonSerializeOrDefault());
                }
            }

            // A company-specific theme is stored and applied before the response is returned. The
            // default theme clears the stored company theme instead.
            if (!companyThemeAndSsoSettings.IsDefaultTheme)
            {
                await SetCompanyTheme(companyThemeAndSsoSettings.CompanyTheme);
                return new BaseResponse<CompanyThemeAndSsoSettings>(companyThemeResponse.ResultCode, companyThemeResponse.UserMessage, resultItem: companyThemeAndSsoSettings);
            }

            SetEmptyCompanyTheme();
            return new BaseResponse<CompanyThemeAndSsoSettings>(companyThemeResponse.ResultCode, companyThemeResponse.UserMessage, resultItem: companyThemeAndSsoSettings);
        }

        public static Dictionary<string, string> GetDefaultCompanyConfig()
        {
            return Constants.DefaultCompanyConfigurationSettings;
        }

        /// <summary>
        /// The user-level setting wins over the company-level one, and each is a JSON list. When
        /// neither is set the result is null rather than an empty list, so callers must check for
        /// null.
        /// </summary>
        public List<IPerdiemConfiguration> GetPerDiemConfig()
        {
            var perDiemConfig = new List<IPerdiemConfiguration>();
            var userPerDiemConfig = Device.GetSetting("UserPerDiemConfig");
            if (!string.IsNullOrWhiteSpace(userPerDiemConfig))
            {
                perDiemConfig.AddRange(userPerDiemConfig.FromSerializedString<List<PerDiemConfiguration>>());
                return perDiemConfig;
            }

            var companyPerDiemConfig = Device.GetSetting("PerDiemConfig");
            if (!string.IsNullOrWhiteSpace(companyPerDiemConfig))
            {
                perDiemConfig.AddRange(companyPerDiemConfig.FromSerializedString<List<PerDiemConfiguration>>());
                return perDiemConfig;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the setting is absent or blank; otherwise the stored JSON is
        /// deserialized.
        /// </summary>
        public VirtualPaymentConfig GetVirtualPaymentConfig()
        {
            var virtualPaymentConfig = Device.GetSetting("VirtualPaymentConfig");

            if (!string.IsNullOrWhiteSpace(virtualPaymentConfig))
            {
                return virtualPaymentConfig.FromSerializedString<VirtualPaymentConfig>();
            }

            return null;
        }

        /// <summary>
        /// Filters the stored positions to one form type; a missing setting yields null through the
        /// null-conditional chain, not an empty list.
        /// </summary>
        public List<FieldsPositionsType> GetFormPositions(FormTypeEnum formType)
        {
            var formPositions = Device.GetSetting("FieldsPositions");

            return formPositions?.FromSerializedString<List<FieldsPositionsType>>()?.Where(f => f.FieldType == formType)?.ToList();
        }

        public string GetFullNameStructure()
        {
            return CompanySettings.GetFullNameStructure();
        }

        /// <summary>
        /// Each text box's Tag is the field key checked against the company field configuration,
        /// taking into account whether the user is synchronized through a banking reseller. Boxes
        /// whose field is not Editable become read-only. Nothing changes while configurations or
        /// the user are not loaded.
        /// </summary>
        public void EnableDisableEditableSettingsFields(params ITextBox[] textBoxs)
        {
            if (CompanyFieldConfigurations == null || User == null)
                return;

            bool isSyncedViaBankingWSUser = Bratera.Helpers.Helpers.IsSynchronizedUserFromBankingReseller(User.UserConfigurationSettings);

            foreach (ITextBox textBox in textBoxs)
            {
                bool editable = CompanyFieldConfigurations.CanUpdateField(FieldEditability.Editable, ElementType.Attribute, textBox.Tag, isSyncedViaBankingWSUser);
                textBox.SetReadOnly(editable == false);
            }
        }

        /// <summary>
        /// Titles and callbacks are assigned to opposite slots on Android and iOS; which button
        /// runs which action depends on how Device.ShowChoiceMessage lays out each platform's
        /// dialog. On any other platform both titles stay empty and both callbacks null.
        /// </summary>
        public void ShowLegalArchivingHelpAlert(object activity = null)
        {
            string cancelButtonTitle = string.Empty;
            string okButtonTitle = string.Empty;
            Action cancelCallback = null;
            Action okButtonCallback = null;

            if (Device.Platform == DevicePlatform.Android)
            {
                cancelButtonTitle = Localization.GetLocalizedString("choice.moreDetails");
                okButtonTitle = Localization.GetLocalizedString("alerteSeen.doNotRemind");
                // The "do not remind" action records the alert as seen in device settings.
                cancelCallback = () => Device.SetSetting("LegalArchivigDetailsAlertSeen", bool.TrueString);
                okButtonCallback = DisplayLegalArchivingHelp;
            }
            else if (Device.Platform == DevicePlatform.iOS)
            {
                cancelButtonTitle = Localization.GetLocalizedString("alerteSeen.doNotRemind");
                okButtonTitle = Localization.GetLocalizedString("choice.moreDetails");
                cancelCallback = DisplayLegalArchivingHelp;
                okButtonCallback = () => Device.SetSetting("LegalArchivigDetailsAlertSeen", bool.TrueString);
            }

            Device.ShowChoiceMessage(Localization.GetLocalizedString("invoice.legalArchiving.alert.title"),
                Localization.GetLocalizedString("invoice.legalArchiving.alert.smartscan"), cancelButtonTitle, okButtonTitle,
                Localization.GetLocalizedString("choice.ok"), activity, okButtonCallback, cancelCallback, () => { }, false);
        }

        public void DisplayAlertWhenNoEmailApp(object activity)
        {
            Device.ShowMessage(null, Localization.GetLocalizedString("signup.sendEmail.noDefaultApplication"), activity, null, false);
        }

        public void DisplayAlertWhenMileageMultiSteps(object activity)
        {
            Device.ShowMessage(string.Empty, Localization.GetLocalizedString("invoice.messageReadOnly.multiSteps"), activity,
                null, true);
        }

        /// <summary>
        /// Shown only when the sync result marks the app deprecated and a store key is given. The
        /// OK action opens the link found under keyStore in the language-specific template
        /// constants, so the key must exist there.
        /// </summary>
        public void DisplayAlertForceUpdate(object uiContext, SyncResult syncResult, string keyStore)
        {
            if (syncResult != null && !string.IsNullOrWhiteSpace(keyStore) &&
                (syncResult.AppDeprecated.HasValue && syncResult.AppDeprecated.Value))
            {
                Device.ShowMessage(
                    Localization.GetLocalizedString("sync.appDepercated.title"),
                    Localization.GetLocalizedString("sync.appDepercated.message"),
                    uiContext,
                    () => NavigationService.NavigateToBrowser(new Uri(Constants.GetEmailTemplateConstants(User.Language)[keyStore].ToString()), false), true);
            }
        }

        /// <summary>
        /// Here keyStore is the address itself, unlike DisplayAlertForceUpdate, where it is a
        /// lookup key.
        /// </summary>
        public void DisplayCanUseAppAlert(object uiContext, bool cannotUseApp, string keyStore)
        {
            if (cannotUseApp && !string.IsNullOrWhiteSpace(keyStore))
            {
                Device.ShowMessage(
                    Localization.GetLocalizedString("sync.useNewApp.title"),
                    Localization.GetLocalizedString("sync.useNewApp.message"),
                    uiContext,
                    () => NavigationService.NavigateToBrowser(new Uri(keyStore), false), true);
            }
        }

        public void DisplayAlertNoVehiclesAndExit(object uiContext)
        {
            Device.ShowMessage(null,
                Localization.GetLocalizedString("mileage.noVehicles"), uiContext,
                () =>
                    {
                        // Android closes the view behind uiContext; other platforms pop the
                        // navigation stack.
                        if (Device.Platform == DevicePlatform.Android)
                        {
                            NavigationService.ExitView(uiContext);
                        }
                        else
                        {
                            NavigationService.GoBack();
                        }
                    }, true);
        }

        /// <summary>
        /// Does nothing without operation results. When any result carries a custom error, the
        /// first one's message is shown, falling back to the generic text if that message is null.
        /// </summary>
        public void DisplayAlertShowDeficientInvoicesErrorMessage(object uiContext, SyncResult syncResult)
        {
            if (syncResult != null && !syncResult.OperationsResult.IsNullOrEmpty())
            {
                string syncErrorAlertTitle = Localization.GetLocalizedString("exception.mileage.errorTitle");
                string syncErrorAlertMessage = Localization.GetLocalizedString("exception.sync.alert");

                if (syncResult.OperationsResult.Any(operationResult => operationResult.IsCustomError))
                {
                    string errorMessage = syncResult.OperationsResult.First(operationResult => operationResult.IsCustomError).ErrorMessage;
                    Device.ShowMessage(syncErrorAlertTitle, errorMessage ?? syncErrorAlertMessage, uiContext, null, false);
                }
                else
                {
                    // Without custom errors the user sees the generic alert, and an exception is
                    // reported with one entry per element.
                    Device.ShowMessage(syncErrorAlertTitle, syncErrorAlertMessage, uiContext, null, false);

                    const string separator = ",";
                    var syncException = new InvalidDataException("Inconsitency in one or more SyncInput elements. Something might be null or invalid.");
                    // Each entry is keyed by ElementIdStr with the value "type,change,message",
                    // e.g. "Invoice,Update,null value"; ElementIdStr values must be unique,
                    // because ToDictionary rejects duplicate keys.
                    AppCenterReportException(syncException, syncResult.OperationsResult.ToDictionary(exception => exception.ElementIdStr,
                            exception => exception.ElementType + separator + exception.ChangeType + separator + exception.ErrorMessage));
                }
            }
        }

        /// <summary>
        /// title and message are localization keys, and the dispatch delegate is passed to Execute
        /// to show the alert. Confirming the alert logs the user out.
        /// </summary>
        public void LogoutMessage(object uiContext, Action<Action> dispatch, string title, string message)
        {
            Execute(() =>
            {
                Device.ShowMessage(Localization.GetLocalizedString(title),
                Localization.GetLocalizedString(message), uiContext,
                () => { Logout(true, false, null, false); }, false);
            }, dispatch);
        }

        public void DisplayMileageReadOnlyMessage(object activity)
        {
            // The localized text is formatted with GetLastYear as its argument.
            Device.ShowMessage(string.Empty, Current.Localization.GetLocalizedString("mileage.old.readOnly", GetLastYear()), activity, null, false);
        }

        /// <summary>
        /// Opens a fixed help article in the browser; DisplayElectricVehicleHelp and
        /// DisplayLegalArchivingHelp work the same way.
        /// </summary>
        public void DisplayCompensationHelp()
        {
            Uri uri = new Uri("https://help.vendor.example/hc/fr/articles/115001830265-Pourquoi-le-calcul-de-mes-frais-kilom%C3%A9triques-semble-incoh%C3%A9rent-");
            NavigationService.NavigateToBrowser(uri, false);
        }

        public void DisplayWorkHomeDistanceHelpMessage(object activity)
        {
            var message = Localization.GetLocalizedString("mileage.form.workHomeDistanceHelpMessage");

            Device.ShowMessage(Localization.GetLocalizedString("alert.warning.title"), message, activity, null, false);
        }

        public void DisplayElectricVehicleHelp()
        {
            Uri uri = new Uri("https://help.vendor.example/hc/fr/articles/360000184891-Est-ce-que-le-barème-kilométriques-s-applique-aux-véhicules-électriques-");
            NavigationService.NavigateToBrowser(uri, false);
        }

        public void DisplayMileageURSSAFTableHelp()
        {
            // The link comes from localization, so each language can point to its own page.
            Uri uri = new Uri(Localization.GetLocalizedString("link.help.mileage.calculation"));
            NavigationService.NavigateToBrowser(uri, false);
        }

        public void DisplayLegalArchivingHelp()
        {
            Uri uri = new Uri("https://help.vendor.example/l/es/article/aalf3wey08-untitled-article-es");
            NavigationService.NavigateToBrowser(uri, false);
        }

        /// <summary>
        /// Returns null when no banner is stored or when it cannot be deserialized; a
        /// deserialization failure is reported and swallowed.
        /// </summary>
        public MobileMarketingBanner GetStoredMobileMarketingBanner()
        {
            string settingsKey = "mobileMarketingBanner";
            string serializedBanner = Device.GetSetting(settingsKey);

            if (string.IsNullOrWhiteSpace(serializedBanner))
            {
                return null;
            }

            try
            {
                return serializedBanner.FromSerializedString<MobileMarketingBanner>();
            }
            catch (Exception e)
            {
                AppCenterReportException(e);
            }

            return null;
        }

        public string GetExpensesMailMessage()
        {
            // The company's expense mail address is inserted into the localized template.
            return Localization.GetLocalizedString("invoice.Ocr.message", ExpenseMail);
        }

        public async Task<OneClickSignUpResult> TryGetOneClickSignUpInformation(string email, string validationCode = null)
        {
            return await Service.GetOneClickSignUpInformation(
                GetLocContextToUse().UserLanguage, email, validationCode: validationCode);
        }

        public async Task<ResendValidationMailResponse> TryReSendValidationCodeRequest(string userMail)
        {
            return await Service.ResendValidationCodeForPotentialBot(userMail, GetLocContextToUse().UserLanguage);
        }

        /// <summary>
        /// The same mail is used as admin and company mail, and the country and currency apply to
        /// both. A failure returns a localized title with the server's message and never logs in.
        /// </summary>
        public async Task<TrySignUpResult> TrySignUp(
            string mail,
            string language,
            string country,
            string currency,
            string adId,
            string googleAdId,
            string idfa,
            string companyName = null,
            bool shouldUnsubscribeFromEmails = false,
            SocialAuth socialAuth = null,
            string userMailAlias = null,
            string firstName = null,
            string lastName = null,
            string validationCode = null,
            bool isTest = false)
        {
            var result = await Service.CreateCompany(
                new CreateCompanyInput
                {
                    Name = companyName,
                    AdminMail = mail,
                    Mail = mail,
                    Language = language,
                    AdminCountryCode = country,
                    CountryCode = country,
                    Currency = currency,
                    AdminCurrency = currency,
                    SignupSource = Device.GetSignupSource(),
                    ShouldUnsubscribeFromEmails = shouldUnsubscribeFromEmails,
                    GoogleAdId = googleAdId,
                    Idfa = idfa,
                    AdId = adId,
                    SocialAuth = socialAuth,
                    AdminMailAlias = userMailAlias,
                    AdminFirstName = firstName,
                    AdminLastName = lastName,
                    ValidationCode = validationCode,
                    IsTest = isTest
                }, false, null, UserEventSource.FromMobile);

            if (!result.IsSuccess)
            {
                return new TrySignUpResult(TrySignUpResultState.Failure,
                    Localization.GetLocalizedString("signup.error.title"),
                    result.UserMessage);
            }

            // Only sign-ups made through a social provider are tracked, tagged with that
            // provider's name.
            if (result.LoginResult.SocialAuthProvider != null)
            {
                Device.AppCenterTrackEvent("SocialSSO.signup", new Dictionary<string, string> { { "socialAuthprovider", result.LoginResult.SocialAuthProvider.ToString() } });
            }

            // Login state is processed before success is returned, so the user is set up by the
            // time the caller navigates.
            await ProcessLoginResult(result.LoginResult);

            return TrySignUpResult.Success();
        }

        /// <summary>
        /// Needs a user stored for offline mode; its token is refreshed through the service rather
        /// than reused as is.
        /// </summary>
        public async Task<TryLoginResult> TryLogin(bool isFromSplash = false, bool sendEmail = false)
        {
            LoginResult storedUser = GetUserObjectForOfflineMode(Device);

            if (storedUser == null)
                return new TryLoginResult(TryLoginResultState.NoCredentialsAvailable);

            return await TryLoginWithRefreshingUserToken(storedUser.UserToken, isFromSplash, sendEmail);
        }

        /// <summary>
        /// A blank token returns NoCredentialsAvailable without a service call. After the login
        /// attempt, analytics is tagged with the current user's mail, or null when no user is set.
        /// </summary>
        public async Task<TryLoginResult> TryLoginWithRefreshingUserToken(string userToken, bool isFromSplash = false, bool sendEmail = false)
        {
            if (string.IsNullOrWhiteSpace(userToken))
                return new TryLoginResult(TryLoginResultState.NoCredentialsAvailable);

            var loginResult = await DoTryLogin(
                () => Service.RefreshUserToken(userToken, sendEmail),
                isFromSplash);

            var mailToUse = Current?.User?.Mail;
            Device.AppCenterSetUserId(mailToUse);

            return loginResult;
        }

        /// <summary>
        /// Returns void, so callers cannot await it. A blank session does nothing; a session whose
        /// cookie yields no login or no token returns without navigating.
        /// </summary>
        public async void RefreshUserAndLogin(string session, Tuple<Action, Action> ssoRedirections = null, bool sendEmail = false, bool isFromSplash = false)
        {
            if (!string.IsNullOrWhiteSpace(session))
            {
                LoginResult login = session.GetLoginResultFromCookieSession();
                if (login == null || string.IsNullOrEmpty(login.UserToken))
                    return;

                TryLoginResult loginResult = await DoTryLogin(
                    () => Service.RefreshUserToken(login.UserToken, sendEmail),
                    isFromSplash);

                // After the refresh, the user goes to the main screen only when the app may be
                // used; otherwise back to login.
                if (loginResult != null && loginResult.CanUseApp)
                    NavigationService.NavigateTo(ScreenId.Main);
                else
                    NavigationService.NavigateTo(ScreenId.Login);
            }
        }

        /// <summary>
        /// Offline, the stored flag decides, and it must be text that Convert.ToBoolean accepts,
        /// such as "True". Online, delegated mode means some delegated access is owned by the
        /// current user.
        /// </summary>
        public bool IsDelegatedMode()
        {
            if (!IsOnline())
            {
                string isDelegatedModeSetting = Device.GetSetting("IsDelegateMode");
                return isDelegatedModeSetting != null && Convert.ToBoolean(isDelegatedModeSetting);
            }

            return DelegatedAccesses != null && !DelegatedAccesses.IsNullOrEmpty() && DelegatedAccesses.Any(u => u.Owner_Id == User?.Id);
        }

        public bool HasAccessToAddInvoice()
        {
            if (User == null)
            {
                return false;
            }

            // DelegatedUserRights of 0 places no restriction, and the Employee right allows
            // adding; otherwise adding is allowed only outside delegated mode.
            if (User.DelegatedUserRights == 0 || User.DelegatedUserRights.HasFlag(UserRightsEnum.Employee))
            {
                return true;
            }

            return !IsDelegatedMode();
        }

        public bool IsManagerDelegationMode()
        {
            // In delegated mode, true when rights are 0, include Manager or VirtualCardAsManager,
            // or include MissionOrderAsManager. E.g. rights of Employee only: the inner test is
            // true, its negation false, and MissionOrderAsManager is absent, so control falls
            // through and the next line returns false because the user is delegated.
            if (IsDelegatedMode() && (!(User.DelegatedUserRights != 0 && !User.DelegatedUserRights.HasFlag(UserRightsEnum.Manager) && !User.DelegatedUserRights.HasFlag(UserRightsEnum.VirtualCardAsManager))
                || User.DelegatedUserRights.HasFlag(UserRightsEnum.MissionOrderAsManager)))
            {
                return true;
            }

            // Outside delegated mode, any manager, validator or reviewer qualifies.
            return !IsDelegatedMode() && IsManagerOrValidatorOrReviewer();
        }

        public bool CanAccessPage(UserRightsEnum userRightsEnum)
        {
            // Outside delegated mode every page is open; in delegated mode the requested right
            // must be among the delegated flags or equal them, and All opens every page.
            return (!IsDelegatedMode() || User.DelegatedUserRights.HasFlag(userRightsEnum) || User.DelegatedUserRights == userRightsEnum) || User.DelegatedUserRights == UserRightsEnum.All;
        }

        public async Task<TryLoginResult> TryLoginWithAADToken(JwtLoginRequest jwtLoginRequest, bool isFromSplash = false)
        {
            // The AAD JWT login goes through the same DoTryLogin path as token refresh.
            return await DoTryLogin(() => Service.LoginWithAADJwtToken(jwtLoginRequest),
                isFromSplash);
        }

        public static bool IsNotRedirectBasedSsoType(SSOType ssoType)
        {
            // LDAPS and every web-only type count as not using a redirect.
            return ssoType == SSOType.LDAPS || IsWebOnlySsoType(ssoType);
        }

        public static bool IsWebOnlySsoType(SSOType ssoType)
        {
            return ssoType == SSOType.ADFS2_WebOnly ||
                   ssoType == SSOType.AAD_WebOnly ||
                   ssoType == SSOType.OPENID_WebOnly ||
                   ssoType == SSOType.Medius_WebOnly ||
                   ssoType == SSOType.SAML2_WebOnly;
        }

        public async Task<ExternalRedirectionLinkResponse> VerifySSo(string userMail)
        {
            // Always asks for the default landing page.
            return await Service.VerifySSO(userMail, SsoLandingPage.Default);
        }
        /// <summary>
        /// Can display TOS page (no display when TOS already signed or when offline)
        /// </summary>
        public bool CanDisplayTosPage(LoginResult user)
        {
            return user != null && !user.IsTOSSigned && IsOnline();
        }
    }
}
