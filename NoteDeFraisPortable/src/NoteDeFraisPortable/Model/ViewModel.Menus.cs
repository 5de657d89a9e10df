/*
 * Holds view-model helpers that turn mission and invoice state into menu codes and button lists,
 * consume pending push-notification targets, and validate category and vehicle edits before saving
 * them. GetMissionMenuType and GetInvoiceMenuType return small integer codes. Those codes are
 * meant to be passed to GetMissionButtonsFromViewType and GetInvoiceButtonsFromViewType, so both
 * sides must agree on each number. Notification navigation reads nullable target ids and flags
 * held on the view model and clears each one once it is acted on. The payment-card invitation flow
 * shares BrateraCardAcceptInvitationUrl and its flags with that navigation. Currency, unit and
 * date helpers read the current User and CompanySettings.
 */
using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Helpers;
using Bratera.Service.Common.ModelExtensions;
using Newtonsoft.Json;
using NoteDeFraisPortable.Archiving;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.WebService;
using PhoneNumbers;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using static NoteDeFraisPortable.Model.IInvoiceBaseExtensions;
using Guest = NoteDeFraisPortable.Model.Guest;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region Functions on Missions

        public Mission GetLastUsedMission()
        {
            // The stored id is the string written by SetLastUsedMission, so it parses back into
            // the Guid that was saved.
            if (!string.IsNullOrEmpty(this.Device.GetSetting("LastMissionId")))
            {
                Guid foundId = new Guid(Device.GetSetting("LastMissionId"));
                // A remembered mission is used only if it is still in ExtendedMissions and is not
                // read-only, so a mission that became locked since it was last used is skipped.
                var editableMission = ExtendedMissions.FirstOrDefault(m => !m.IsReadOnly && m.Id == foundId);
                if (editableMission != null)
                {
                    return editableMission;
                }
            }
            // Fallback when nothing is stored or the stored mission is unusable. First requires
            // ExtendedMissions to contain a mission of type Default, or the call throws.
            return ExtendedMissions.First(m => m.MissionType == MissionType.Default);
        }

        public void SetLastUsedMission(Guid missionId)
        {
            this.Device.SetSetting("LastMissionId", missionId.ToString());
        }

        /// <summary>
        /// Maps a mission to the view-type code that GetMissionButtonsFromViewType expects. Default
        /// missions return -1, which gives no buttons. For example, a Validated mission with 3
        /// invoices whose user cannot auto-validate returns 1, which gives Submit, Delete and
        /// Export. The same mission with no invoices returns 2, which gives Delete only.
        /// </summary>
        public int GetMissionMenuType(ExtendedMission extendedMission)
        {
            if (extendedMission.MissionType == MissionType.Default)
            {
                return -1;
            }

            switch (extendedMission.State)
            {
                case MissionState.Refunded:
                    return 3; // SWIPE: EXPORT

                case MissionState.Validated:
                    {
                        // Submit and Validate are offered only when the mission holds at least one
                        // invoice; an empty mission can only be deleted.
                        if (extendedMission.InvoicesCount != 0)
                        {
                            if (!extendedMission.UserCanAutoValidate(this, User))
                            {
                                return 1; // SWIPE: SUBMIT, DELETE, EXPORT
                            }
                            return 6; // SWIPE: VALIDATE, DELETE, EXPORT
                        }
                        return 2; // SWIPE: DELETE
                    }

                case MissionState.Closed:
                    // Auto-close is tested before auto-validate. A closed mission the user may
                    // both close and validate therefore gets the Close menu (0), not the Validate
                    // menu (6).
                    if (extendedMission.UserCanAutoClose(User, CanManagerExportToAccountant()))
                        return 0; // SWIPE: CLOSE, EXPORT
                    else if (extendedMission.UserCanAutoValidate(this, User))
                        return 6; // SWIPE: VALIDATE, DELETE, EXPORT
                    else
                        return 5; // SWIPE: EXPORT
                case MissionState.Rejected:
                    // Rejected missions get no validate option; only the close right can widen the
                    // menu beyond Export.
                    if (extendedMission.UserCanAutoClose(User, CanManagerExportToAccountant()))
                        return 0; // SWIPE: CLOSE, EXPORT
                    else
                        return 5; // SWIPE: EXPORT

                default:
                    // Every other state falls back to the Export-only code 4.
                    return 4; // SWIPE: EXPORT

            }
        }

        // used in mission popup menu component
        public List<MissionButtonType> GetMissionButtonsFromViewType(int viewType)
        {
            // Decodes the codes from GetMissionMenuType; codes 3, 4, 5 and 7 all give the single
            // Export button. Any unknown code, like -1, gives an empty list, so the caller always
            // receives a non-null list.
            switch (viewType)
            {
                case -1:
                    return new List<MissionButtonType> { };

                case 0: // CLOSE + EXPORT buttons
                    return new List<MissionButtonType>
                    {
                        MissionButtonType.Close,
                        MissionButtonType.Export,
                    };
                case 1: // SUBMIT + DELETE + EXPORT buttons
                    return new List<MissionButtonType>
                    {
                        MissionButtonType.Submit,
                        MissionButtonType.Delete,
                        MissionButtonType.Export,
                    };
                case 6: // VALIDATE + DELETE + EXPORT buttons
                    return new List<MissionButtonType>
                    {
                        MissionButtonType.Validate,
                        MissionButtonType.Delete,
                        MissionButtonType.Export,
                    };
                case 2: // DELETE button
                    return new List<MissionButtonType>
                    {
                        MissionButtonType.Delete
                    };
                case 3: // EXPORT button
                case 4: // EXPORT button
                case 5: // EXPORT button
                case 7: // EXPORT button
                    return new List<MissionButtonType>
                    {
                        MissionButtonType.Export
                    };
                default:
                    return new List<MissionButtonType> { };
            }
        }

        public void ShowMessageDialogForMissionDisabledValidateAction(object activity = null)
        {
            // Shows the pending-transactions message with an empty title; activity is passed on to
            // the device layer as the display context.
            Device.ShowMessage(String.Empty, $"{Localization.GetLocalizedString("mission.submit.HasInvoicesWithPendingTransactions")}", activity);
        }

        #endregion

        #region Functions On Invoices

        /// <summary>
        /// Decodes the codes from GetInvoiceMenuType into a list holding at most one button type.
        /// Any code other than 0, 1 or 2 gives an empty list.
        /// </summary>
        public List<InvoiceButtonType> GetInvoiceButtonsFromViewType(int itemType)
        {
            var buttonTypes = new List<InvoiceButtonType>();

            switch (itemType)
            {
                case 1: // Editable
                    buttonTypes.Add(InvoiceButtonType.Editable);
                    break;
                case 2: // Deletable
                    buttonTypes.Add(InvoiceButtonType.Deletable);
                    break;
                case 0: // Non editable
                    buttonTypes.Add(InvoiceButtonType.ReadOnly);
                    break;
            }

            return buttonTypes;
        }

        // used to filter buttons displayed in invoice popup menu component
        public int GetInvoiceMenuType(Invoice invoice, DateTime? dateFrom)
        {
            // These checks come first, so an invoice that is not yet synced, is only uploaded, or
            // is in payment OCR is limited to Delete even when it is not read-only.
            if (invoice.State == InvoiceState.NotSynced ||
                invoice.State == InvoiceState.Uploaded ||
                InvoicesHelpersExtenstions.IsInvoiceInPaymentOcr(invoice.Id, out _))
            {
                return 2; // SWIPE: DELETE
            }
            // Edit is offered only for invoices that are not read-only and pass the mileage-age
            // check on dateFrom; anything else falls to code 0, which means read-only.
            if (!invoice.IsReadOnly && !MileageMobileHelpers.IsMileageOlderThan2Years(dateFrom))
            {
                return 1; // SWIPE: DELETE, EDIT
            }
            return 0;
        }

        public String GetDateFormat(DateTime date)
        {
            // The language code is lowercased, so "FR" and "fr" both match. Day 7 of month 3
            // prints as 07/03 for French and as 03/07 for every other language.
            switch (this.User.Language.ToLowerInvariant())
            {
                case "fr":
                    return date.ToString("dd/MM");
                default:
                    return date.ToString("MM/dd");
            }
        }

        #endregion

        #region Functions on navigation after click on Notification

        /// <summary>
        /// Handles at most one pending notification target per call, checked in a fixed order:
        /// invoice, mission, workflow budget, budget, mission order, then card invitation. Each
        /// branch that acts clears its own id and returns true. The method returns false only when
        /// nothing is pending, so the caller can tell whether navigation was taken over.
        /// </summary>
        public async Task<bool> NavigateOnPushNotification(Action<Action> dispatch, object context = null)
        {
            if (InvoiceIdForNavigation.HasValue)
            {
                // HasValue was checked just above, so the Guid.Empty fallback is never used here.
                var invoice = GetInvoice(InvoiceIdForNavigation ?? Guid.Empty);

                if (invoice != null)
                {
                    // Unless the notification comes from the card flow, an invoice that is
                    // uploaded, not synced or validated is not opened; a toast is shown instead.
                    if (!IsBrateraCardNotificationNavigation && (invoice.State == InvoiceState.Uploaded || invoice.State == InvoiceState.NotSynced ||
                            invoice.State == InvoiceState.Validated))
                    {
                        Device.QueueToast(Localization.GetLocalizedString("notification.invoice.validated"), type: ToastState.Info, context: context);
                    }
                    else
                    {
                        NavigationService.NavigateToInvoice(invoice.Id, context);
                    }
                }
                else
                {
                    Device.QueueToast(Localization.GetLocalizedString("notification.invoice.notFound"), type: ToastState.Error, context: context);
                }
                // Cleared whether or not the invoice was found, so the same notification is not
                // replayed on the next call.
                InvoiceIdForNavigation = null; // Reset because we use it once
                return true;
            }

            if (MissionIdForNavigation.HasValue)
            {
                // The forced sync runs before the query, so the missions-to-validate list reflects
                // the server state the notification refers to.
                await Sync(dispatch, context, false, forceSync: true);
                List<NoteDeFraisPortable.WebService.MissionsJoinUsersOutput> listMissionsToValidate = await ListMissionsToValidate(context);
                if (!listMissionsToValidate.IsNullOrEmpty())
                    NavigationService.NavigateToWfElementsList(context);
                else
                    Device.QueueToast(Localization.GetLocalizedString("notification.listMissionsToValidate.notFound"), type: ToastState.Error, context: context);
                MissionIdForNavigation = null; // Reset because we use it once
                return true;
            }

            // This check must run before the plain budget check below. Otherwise a workflow budget
            // notification would open the budget page instead of tab 1 of the workflow list, and
            // IsWorkflowNotificationNavigation would stay set.
            if (EmployeeBudgetIdForNavigation.HasValue && IsWorkflowNotificationNavigation)
            {
                NavigationService.NavigateToWfElementsList(context, 1);
                EmployeeBudgetIdForNavigation = null; // Reset because we use it once
                IsWorkflowNotificationNavigation = false;
                return true;
            }

            if (EmployeeBudgetIdForNavigation.HasValue)
            {
                NavigationService.NavigateToBudget(EmployeeBudgetIdForNavigation.Value, AddBudgetSourceEnum.MobileNotification, context);
                EmployeeBudgetIdForNavigation = null; // Reset because we use it once
                return true;
            }

            if (MissionOrderIdForNavigation.HasValue)
            {
                // index: 1 => mission order liste ; 2 => virtual cards list.
                var tabIndex = 1;
                // The virtual-cards tab is chosen only when the company has virtual cards and the
                // user holds the VirtualCardAsManager right; otherwise the mission-order tab is
                // used.
                if (CompanyHasVirtualCards() && CanAccessPage(UserRightsEnum.VirtualCardAsManager))
                {
                    tabIndex = 2;
                }

                NavigationService.NavigateToWfElementsList(context, tabIndex);
                MissionOrderIdForNavigation = null; // Reset because we use it once
                return true;
            }

            // Returns true without navigating here; HandleBrateraCardInvitation clears the flags
            // itself.
            if (IsBrateraCardNotificationNavigation && IsBrateraCardAcceptInvitationNavigation && BrateraCardAcceptInvitationUrl != null)
            {
                // All three conditions are needed here, while HandleBrateraCardInvitation itself
                // only checks the URL.
                await HandleBrateraCardInvitation();
                return true;
            }

            return false;
        }

        #endregion

        #region Functions on confirmation recap page

        /// <summary>
        /// Returns the days left before the offer expires, or 31 when no expiration date is set.
        /// Both sides are cut to whole dates: an expiry 10 days after today's UTC date gives 10. A
        /// past expiry gives a negative number.
        /// </summary>
        public double AccountAvailabilityPeriod()
        {
            var restantDays = 31d;
            if (User.OfferExpirationDate != null)
            {
                var expirationDate = ((DateTime)User.OfferExpirationDate).Date;
                TimeSpan t = expirationDate - DateTime.UtcNow.Date;
                return t.TotalDays;
            }

            return restantDays;
        }

        #endregion

        #region Functions on mission group

        /// <summary>
        /// Returns the content of the last comment, or an empty string when the comment list is
        /// null or empty.
        /// </summary>
        public string GetRejectionMesage(Mission mission)
        {
            var comments = mission.GetExtendedMission(this).GetComments();
            return comments != null && comments.Count >= 1 ? comments.Last().Content : string.Empty;
        }

        public string CoworkersCountStr(List<Guest> coworkers)
        {
            // A null list counts as 0 coworkers.
            return TryProcessIntToString((coworkers != null) ? coworkers.Count : 0);
        }

        /// <summary>
        /// Picks coworkers in priority order: the selector's result, then the already selected
        /// list, then the invoice's own coworkers. The result may still be null if all three are
        /// null. Assigning to selectedCoworkers changes only the local parameter, never the
        /// caller's variable.
        /// </summary>
        public List<Guest> GetSelectedCoworkers(List<Guest> coworkersFromSelector, List<Guest> invoiceCoworkers, List<Guest> selectedCoworkers)
        {
            // This is cleared on every call, even when the selector result is null, so a later
            // call won't reuse a stale selection.
            SelectedCoworkersFromXamlForms = null; // Clear the field as SelectedCoworkersFromXamlForms have be used for selection
            if (coworkersFromSelector != null)
                selectedCoworkers = coworkersFromSelector;

            if (selectedCoworkers != null)
                return selectedCoworkers;
            else
            {
                selectedCoworkers = invoiceCoworkers;
                return selectedCoworkers;
            }
        }

        public SignatureInfo GetSignatureInfoObjectFromSignatureInfoStr(string signatureInfoStr)
        {
            // Null or empty input gives null instead of being deserialized.
            if (!string.IsNullOrEmpty(signatureInfoStr))
                return signatureInfoStr.FromSerializedString<SignatureInfo>();
            else return null;
        }

        /// <summary>
        /// For categories with units, the label must parse to a value above 0 and at most 999, or
        /// units fall back to 1. For example "12" gives 12, while "0" or "1000" give 1. For
        /// categories without units, the count is coworkers plus the user, so 2 coworkers give 3,
        /// unless the coworker field is hidden for the category. A null category or coworker list
        /// gives 1.
        /// </summary>
        public decimal GetInvoiceUnitsByCategory(Category selectedCategory, string unitsFromLabel, List<Guest> selectedCoworkers)
        {
            var units = decimal.One;
            if (selectedCategory != null)
            {
                if (selectedCategory.HasUnits())
                {
                    if (!(TryParseDecimal(unitsFromLabel, out units) && units > decimal.Zero) || units > 999)
                    {
                        units = decimal.One;
                    }
                }
                else if (selectedCoworkers != null && !IsCategoryFieldHidden(selectedCategory, "InvoiceHasCoworkers"))
                    units = (selectedCoworkers.Count + 1); // Current user + others coworkers
            }
            return units;
        }

        /// <summary>
        /// Wraps GetInvoiceUnitsByCategory. For unit categories it also multiplies by the number of
        /// people: label "4" with 2 coworkers gives 4 × 3 = 12. Non-unit categories already counted
        /// coworkers inside GetInvoiceUnitsByCategory, so they are not multiplied again.
        /// </summary>
        public decimal GetUnitsByCategory(Category selectedCategory, string unitsFromLabel, List<Guest> selectedCoworkers)
        {
            decimal units = GetInvoiceUnitsByCategory(selectedCategory, unitsFromLabel, selectedCoworkers);
            if (selectedCategory.HasUnits() && !selectedCoworkers.IsNullOrEmpty())
            {
                units *= (selectedCoworkers.Count + 1); // Current user + others coworkers
            }
            return units;
        }
        #endregion

        #region User Management

        public string GetUserIdForIntercom()
        {
            // The creation date is converted to UTC before comparing. Users created on or after
            // the cutoff are identified by Id, earlier ones by mail address.
            if (User.CreationDate.ToUniversalTime() >= Constants.IntercomUserIdTransformationDate)
                return User.Id.ToString();

            return User.Mail;
        }
        #endregion

        #region Dates handling
        /// <summary>
        /// Keeps the day of selectedDate, takes the time of day from the invoice's date, then
        /// subtracts the UTC offset in hours. For example, a selected day with invoice time 14:30
        /// and offset 2 gives 12:30 on that day. The invoice's own offset wins over the device
        /// default. If either date is null, selectedDate is returned unchanged.
        /// </summary>
        public DateTime? GetSelectedDateWithInvoiceTime(Invoice invoice, DateTime? selectedDate)
        {
            var date = IInvoiceBaseExtensions.GetDateInvoice(invoice);
            if (date.HasValue && selectedDate.HasValue)
            {
                selectedDate = selectedDate.Value.Date.Add(value: date.Value.TimeOfDay)
                    .AddHours(-1 * (invoice.DateUtcOffset ?? Bratera.Helpers.Helpers.GetDateUtcOffset()));
            }
            return selectedDate;
        }

        #endregion

        #region Invoice PhotoSource
        /// <summary>
        /// Do not create invoice source for old mobiles, this is not known by the API.
        /// Only recent versions need source
        /// </summary>
        public InvoiceSource? GetInvoiceSource()
        {
            if (Device.Platform == Bratera.Device.DevicePlatform.Android)
                return InvoiceSource.Android;
            else if (Device.Platform == Bratera.Device.DevicePlatform.iOS)
                return InvoiceSource.iOS;
            else
                return null;
        }

        #endregion

        #region Functions on new element creation page
        /// <summary>
        /// A null dictionary counts as equal to an empty one. Otherwise the dictionaries differ
        /// when their counts differ or when any key/value pair of the first is missing from the
        /// second. Except compares whole pairs, so {a:"x"} and {a:"y"} are reported as different.
        /// </summary>
        public bool AreDictionariesDifferent(Dictionary<Guid, string> firstDictionnary, Dictionary<Guid, string> secondDictionnary)
        {
            if (firstDictionnary == null)
                return !secondDictionnary.IsNullOrEmpty();
            else if (secondDictionnary == null)
                return !firstDictionnary.IsNullOrEmpty();
            else
                return firstDictionnary.Count != secondDictionnary.Count || firstDictionnary.Except(secondDictionnary).Any();
        }

        /// <summary>
        /// Trim removes surrounding spaces and line breaks, so " a\n" equals "a", and null equals "
        /// ". The remaining comparison is ordinal and case-sensitive.
        /// </summary>
        public bool StringsAreDifferent(string string1, string string2)
        {
            // Try to retrieve Null if a propertie is undefined, to delete this value on API side
            // And Trim new lines and return of the the Strings

            if (string1 == null)
                return !string.IsNullOrWhiteSpace(string2?.Trim());
            else if (string2 == null)
                return !string.IsNullOrWhiteSpace(string1?.Trim());
            else
                return !string1.Trim().Equals(string2.Trim());
        }

        public async Task<GpsData> GetGpsData()
        {
            return await Device.GetGpsPosition();
        }

        public int? GetFieldPositionWithName(List<FieldsPositionsType> cellPositions, InvoiceFieldEnum fieldName)
        {
            // Returns null when the list is null or no entry has that field name; otherwise the
            // position of the first match.
            return cellPositions?.FirstOrDefault(field => field.FieldName == fieldName)?.FieldPosition;
        }

        public bool IsInvoiceState(ExtendedInvoice invoice, List<MissionState> states)
        {
            // Checks the state of the invoice's mission, not of the invoice itself. A null
            // invoice, a null mission or an empty state list all give false.
            return invoice != null && invoice.Mission != null && !states.IsNullOrEmpty() && states.Contains(invoice.Mission.State);
        }

        public bool ShouldShowCredit(ExtendedInvoice invoice)
        {
            // Credit is shown only for refunded or exported missions and for invoices of the use
            // type. It also depends on the company credit flag that matches the invoice kind,
            // mileage or regular.
            return IsInvoiceState(invoice, new List<MissionState> { MissionState.Refunded, MissionState.Exported }) &&
                invoice.IsInvoiceUseType() &&
                (invoice.IsMileage ? HasCreditMileages() : HasCreditInvoices());
        }

        public bool IsTtcChangedAndHasFraudDetection(Invoice invoice, string invoiceValueStr)
        {
            // True only when the entered amount parses and is strictly greater than the OCR
            // amount. An equal or lower amount, an unparsable string or a missing OCR value gives
            // false.
            return CompanySettings.HasFraudDetection() &&
                    invoice != null && invoice.OcrValue != null &&
                    TryParseDecimal(invoiceValueStr, out var invoiceValue) && invoiceValue > invoice.OcrValue;
        }

        public bool ShouldShowFraudDetectionAlert(Invoice invoice, string invoiceValueStr)
        {
            if (CompanySettings.HasFraudDetection())
            {
                if (IsTtcChangedAndHasFraudDetection(invoice, invoiceValueStr))
                    return true;

                // Besides a raised amount, the alert also fires for an invoice that has a photo
                // but no OCR amount.
                return invoice != null && invoice.HasPhoto && invoice.OcrValue == null;
            }

            return false;
        }

        public void SetInvoiceCurrencyAndLog(Invoice invoice, Currency selectedCurrency)
        {
            Logger.Trace("invoice Currency is null, was set to User's local currency");
            // A null selectedCurrency or a null Symbol falls back to the user's local currency.
            invoice.Currency = selectedCurrency?.Symbol ?? User.GetLocalCurrency();
        }

        /// <summary>
        /// Returns (value in local currency, value in company currency) as strings. The local value
        /// is reused when supplied, otherwise converted from the invoice currency with the optional
        /// custom rate. The company value then follows three cases: with no local currency it
        /// equals the local value; when User.Currency matches the invoice currency
        /// (case-insensitive) it is the raw invoice value; otherwise the local value is converted
        /// into User.Currency.
        /// </summary>
        public async Task<Tuple<string, string>> SetInvoiceValues(string invoiceValue, string invoiceCurrency, string userCurrency, string companyCurrency, DateTime? invoiceDate, string valueInLocalCurrency = null, string customConversionRate = null)
        {
            valueInLocalCurrency = !string.IsNullOrEmpty(valueInLocalCurrency) ? valueInLocalCurrency : await ConvertValueToDisplay(invoiceCurrency, invoiceDate, invoiceValue, userCurrency, true, customConversionRate);
            string valueInCompanyCurrency;
            if (!User.HasLocalCurrency())
            {
                valueInCompanyCurrency = valueInLocalCurrency;
            }
            else if (User.Currency.Equals(invoiceCurrency, StringComparison.OrdinalIgnoreCase))
            {
                valueInCompanyCurrency = invoiceValue;
            }
            else
            {
                valueInCompanyCurrency = await ConvertValueToDisplay(User.GetLocalCurrency(), invoiceDate,
                    valueInLocalCurrency, User.Currency
                );
            }

            return new Tuple<string, string>(valueInLocalCurrency, valueInCompanyCurrency);
        }

        public bool HasAttachedFilesInMemory<T>() where T : class, new()
        {
            // The dictionary is keyed by element type; a missing key or an empty list both count
            // as no files.
            return NewElementAttachedFilesInMemory.ContainsKey(typeof(T)) && !NewElementAttachedFilesInMemory[typeof(T)].IsNullOrEmpty();
        }
        #endregion

        /// <summary>
        /// Creates the dictionary when null and adds or replaces the key. Callers must keep the
        /// returned instance, because a new one is made for null input.
        /// </summary>
        public static Dictionary<string, string> AddExtraData(Dictionary<string, string> extraData, string key, string value)
        {
            if (extraData is null)
            {
                extraData = new Dictionary<string, string>();
            }
            extraData.AddOrUpdate(key, value);
            return extraData;
        }

        #region Functions on payment cards

        /// <summary>
        /// Null or empty links give null. Otherwise the platform's enum number is inserted as a
        /// redirectPlatform query parameter right after the handleRedirect path. A link without
        /// that path is only wrapped in a Uri, unchanged.
        /// </summary>
        public Uri GetBrateraCardInvitationUri(string invitationLink)
        {
            if (invitationLink.IsNullOrEmpty())
            {
                return null;
            }

            var request = invitationLink.Replace("/payment/swan/handleRedirect/", $"/payment/swan/handleRedirect/?redirectPlatform={(int)Device.Platform}");
            Uri uri = new Uri(request);
            return uri;
        }

        public async Task HandleBrateraCardInvitation()
        {
            // Nothing happens without a pending URL, and the navigation flags are left as they
            // are.
            if (BrateraCardAcceptInvitationUrl == null)
            {
                return;
            }

            try
            {
                // The URL is copied before the field is cleared below. The three
                // pending-invitation fields are cleared before the browser flow starts, so a call
                // made while it runs finds no URL and returns.
                var consentUri = new Uri(BrateraCardAcceptInvitationUrl.AbsoluteUri);
                var redirectUri = new Uri(MobileHelper.GetPaymentMobileCustomScheme(Device.Platform));

                BrateraCardAcceptInvitationUrl = null;
                IsBrateraCardAcceptInvitationNavigation = false;
                IsBrateraCardNotificationNavigation = false;

                // Waits for the browser flow to redirect back to the app's custom scheme.
                // Failures, including the user cancelling, go to the catch below and are reported
                // instead of being thrown to the caller.
                await WebAuthenticator.AuthenticateAsync(
                        consentUri,
                        redirectUri);

                // The refresh and navigation run on the main thread. The cards page opens only if
                // BrateraCard is set after the refresh.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await RefreshPaymentMenuItems?.Invoke();

                    if (BrateraCard == null)
                    {
                        return;
                    }

                    NavigationService.NavigateTo("BrateraCardsPage");
                });
            }
            catch (Exception ex)
            {
                Device?.AppCenterReportException(ex);
            }
        }

        #endregion

        #region Functions on Invoices

        public bool ShouldDisplayIsReceiptField()
        {
            // The receipt field follows the company's expense-type detection setting.
            return CompanySettings.HasExpenseTypeDetection();
        }

        #endregion

        #region conversion functions

        /// <summary>
        /// Converts the rate's distance unit first, unless it is a constant value. The result is
        /// then passed as a string to the currency conversion for conversionDate.
        /// </summary>
        public async Task<string> GetConvertedMileageTerm(decimal value, string fromCurrency, string toCurrency, Bratera.Service.Common.Model.Mileages.DistanceUnitEnum fromDistanceUnit, Bratera.Service.Common.Model.Mileages.DistanceUnitEnum toDistanceUnit, bool isConstantValue, DateTime conversionDate)
        {
            var convertedValue = value;

            if (!isConstantValue)
            {
                convertedValue = MileageHelpers.ConvertRate(value, fromDistanceUnit, toDistanceUnit);
            }

            return await ConvertValueToDisplay(fromCurrency, conversionDate,
                convertedValue.ToString(), toCurrency);
        }

        #endregion

        /// <summary>
        /// Validates before changing anything. The name must be 1 to 50 characters and the
        /// description null or at most 2000. A failure returns with the category untouched. On
        /// success the category is marked ToSend, so sync picks it up, and it is written through
        /// update or add depending on shouldUpdate.
        /// </summary>
        public async Task<ValidationResult> TryAddOrUpdateCategory(Action<Action> dispatch, Category category, string name, string description, bool shouldUpdate)
        {
            string errorTitle = "exception.category.errorTitle";

            if (String.IsNullOrEmpty(name) || name.Length > 50)
                return new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.category.errorName", true, "choice.ok");

            if (description != null && description.Length > 2000)
                return new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.category.errorDesc", true, "choice.ok");

            category.Name = name;
            category.Description = description;
            category.SyncState = SyncState.ToSend;

            if (shouldUpdate)
            {
                UpdateDBObject(category, dispatch);
            }
            else
            {
                AddDBObject(category, dispatch);
            }
            return ValidationResult.Success();
        }

        /// <summary>
        /// Runs the checks in order and returns the first failure, wrapped in a completed task:
        /// name, type, administrative power, distances, attached file, then custom fields. The
        /// vehicle object is changed only after every check passes. Power is not required for
        /// personal cars and motorbikes, even where the power field is shown.
        /// </summary>
        public Task<ValidationResult> TryProcessVehicle(Action<Action> dispatch, Vehicle vehicle, string vehicleName,
           ExtendedVehicleType vehicleType, string administrativePower, string distanceFilled,
           string distanceFilledLastYear, bool shouldUpdate, bool? isElectricalCar, Dictionary<Guid, string> customFieldsValuesToSaveDic, List<CustomFieldValue> selectedCustomFieldValues, object activityForToast = null, bool saveAndSubmitVehicle = false)
        {
            string errorTitle = "exception.vehicle.errorTitle";

            var administrativePowerConverted = TryParseInt(administrativePower, out int administrativePowerInt);

            if (String.IsNullOrEmpty(vehicleName) || vehicleName.Length > 50)
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.vehicle.errorName", true, "choice.ok"));

            if (vehicleType == null)
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.vehicle.errorType", true, "choice.ok"));

            if (ShouldShowAdministrativePowerField(vehicleType.Value)
                && vehicleType.Value != VehicleType.CAR_PERSO
                && vehicleType.Value != VehicleType.MOTO_PERSO
                && (!administrativePowerConverted || !(administrativePowerInt > 0)))
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.vehicle.errorPower", true, "choice.ok"));

            // The current-year distance must be a non-negative integer, while last year's distance
            // may be a non-negative decimal. Both share the same error key.
            if (!TryParseInt(distanceFilled, out int distanceFilledInt) || distanceFilledInt < 0)
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.vehicle.errorDistanceTraveled", true, "choice.ok"));

            if (!TryParseDecimal(distanceFilledLastYear, out decimal distanceFilledLastYearDecimal) || distanceFilledLastYearDecimal < 0)
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, errorTitle, "exception.vehicle.errorDistanceTraveled", true, "choice.ok"));

            if (AttachedFileIsMandatoryForVehicule() && (vehicle.AttachedFilesCount == null || vehicle.AttachedFilesCount == 0))
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, errorTitle, "list.attachedFile.vehicle.empty", true, "choice.ok"));

            if (!CustomFields.IsNullOrEmpty() && customFieldsValuesToSaveDic != null)
            {
                var fieldsValidator = CustomFieldFieldValidation(customFieldsValuesToSaveDic, errorTitle);
                if (!fieldsValidator.IsSuccess)
                {
                    return Task.FromResult(fieldsValidator);
                }
            }

            // NOTE: this mutates the object being held
            vehicle.Name = vehicleName;
            // The same entered distance is stored both as kilometres and as miles through the two
            // conversion helpers. The vehicle is stamped with the user's company and marked
            // ToSend.
            vehicle.VehicleType = vehicleType.Value;
            vehicle.AdministrativePower = administrativePowerInt;
            vehicle.CreationYearKm = Convert.ToInt32(GetDistanceInKilometers(distanceFilledInt));
            vehicle.CreationYearMiles = Convert.ToInt32(GetDistanceInMiles(distanceFilledInt));
            vehicle.LastYearDistanceKm = Convert.ToInt32(GetDistanceInKilometers(distanceFilledLastYearDecimal));
            vehicle.SyncState = SyncState.ToSend;
            vehicle.Company_Id = User.Company_Id;
            vehicle.IsElectricCar = isElectricalCar;
            if (customFieldsValuesToSaveDic != null)
            {
                vehicle.SetCustomFields(customFieldsValuesToSaveDic);
            }

            // With saveAndSubmitVehicle set, a vehicle that is not rejected is changed in memory
            // but not written here, and no toast is shown. Success is still returned.
            if (!saveAndSubmitVehicle || vehicle.State == VehicleState.Rejected)
            {
                if (shouldUpdate)
                {
                    UpdateDBObject(vehicle, dispatch);
                    Device.QueueToast(Localization.GetLocalizedString("vehicle.message.edited"), type: ToastState.Success, context: activityForToast);
                }
                else
                {
                    AddDBObject(vehicle, dispatch);
                    Device.QueueToast(Localization.GetLocalizedString("vehicle.message.added"), type: ToastState.Success, context: activityForToast);
                }
            }

            return Task.FromResult(ValidationResult.Success());
        }

        #region Invoice OCR

        public bool ShouldCheckCIFNIF(Country merchantCountry)
        {
            // The check applies only to merchants in Spain ("ES") and only when OCR custom fields
            // exist. A null country gives false.
            return merchantCountry?.Code == @"ES" && HasOCRCustomFields();
        }

        public bool IsCIFNIFValid(string cifNif)
        {
            if (!cifNif.IsNullOrEmpty())
            {
                // Only the shape is checked: letter, 7 digits, letter; 8 digits and a letter; or a
                // letter and 8 digits. "12345678Z" matches, while "A1234567" fails. No check
                // character is computed.
                var match = Regex.Match(cifNif, @"^([A-Za-z][0-9]{7}[A-Za-z]|[0-9]{8}[A-Za-z]|[A-Za-z][0-9]{8})$");
                return match.Success;
            }
            return false;
        }
        #endregion
    }
}
