/*
 * Wraps the server calls the pages make and keeps the attached files of elements not saved yet
 * away from the server. For attached files, the type parameter T and the objectIsNewItem flag pick
 * one of three stores: the local database plus upload queue for an unsaved non-vehicle element,
 * the in-memory NewElementAttachedFilesInMemory list keyed by type for an unsaved vehicle, or the
 * server. Add, get and delete make the same three-way choice, so a file is looked up where it was
 * put. Most other methods pass User.UserToken, and sometimes the user's company, to Service and
 * return its task unchanged. A few wait on the call synchronously, filter its result, or replace
 * the current user through ProcessLoginResult after a login-type response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;
using UserFunction = NoteDeFraisPortable.Model.UserFunction;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The server calls the pages make through the view model (contacts, users, missions to validate, password
    /// reset, company switch ...), and the attached files of new or stored elements.
    /// </summary>
    public partial class ViewModel
    {
        #region Attached files

        /// <summary>
        /// Maps T to the element type the server expects. Any type not tested here, Invoice
        /// included, falls through to Invoice, so a new element type that is not added here is sent
        /// as an invoice file.
        /// </summary>
        private static ElementType GetAttachedFileElementType<T>()
        {
            if (typeof(T) == typeof(Vehicle)) return ElementType.Vehicle;
            if (typeof(T) == typeof(Mission)) return ElementType.Mission;
            if (typeof(T) == typeof(VirtualCard)) return ElementType.VirtualCard;
            return ElementType.Invoice;
        }

        /// <summary>
        /// A file of an element not saved yet waits on the device, in the element's folder and the upload queue that
        /// the sync empties once the element is saved (a vehicle's stays in memory, sent when the vehicle is saved);
        /// otherwise it is sent to the server.
        /// </summary>
        public async Task<AddAttachedFileResponse> AddAttachedFile<T>(Guid objectId, Stream attachedFile, string fileName, PhotoSource? attachedFileSource, bool isEncrypted = false, bool objectIsNewItem = false) where T : class, new()
        {
            // Unsaved element other than a vehicle: the file goes into the element's folder in the
            // local database and into the upload queue, and nothing is sent yet.
            if (objectIsNewItem && typeof(T) != typeof(Vehicle))
            {
                using (var memory = new MemoryStream())
                {
                    // The incoming stream is buffered whole in memory before being written to the
                    // local database.
                    await attachedFile.CopyToAsync(memory);
                    await localDb.AddInvoiceAttachedFile(objectId, fileName, memory);
                }
                // The queue entry keeps the photo source (None when none is given) and the
                // encryption flag, so the later upload can send them with the file.
                QueueAttachedFileForUpload(objectId, fileName, attachedFileSource ?? PhotoSource.None, isEncrypted);
                // The id returned to the page is the queued entry's LocalFileId, found by file
                // name. With two queued files of the same name for one element, First returns the
                // earlier one.
                var queued = GetAttachedFilesUploadQueue()[objectId].First(r => r.FileName == fileName);
                return new AddAttachedFileResponse(ResultCodeEnum.OK, string.Empty, queued.LocalFileId);
            }
            if (objectIsNewItem)
            {
                using (var memory = new MemoryStream())
                {
                    await attachedFile.CopyToAsync(memory);
                    // Unsaved vehicle: this generated id is the only handle the page gets, and
                    // GetAttachedFile and DeleteAttachedFile find the file by it.
                    var fileId = Guid.NewGuid();
                    // The list for this type is created on first use, or when the entry holds
                    // null.
                    if (!NewElementAttachedFilesInMemory.ContainsKey(typeof(T)) || NewElementAttachedFilesInMemory[typeof(T)] == null)
                        NewElementAttachedFilesInMemory[typeof(T)] = new List<Tuple<byte[], string, long, Guid, PhotoSource>>();
                    // Tuple layout: Item1 is the bytes, Item2 the name, Item3 the length, Item4
                    // the file id and Item5 the source. The lookup and delete code matches on
                    // Item4.
                    NewElementAttachedFilesInMemory[typeof(T)].Add(Tuple.Create(memory.ToArray(), fileName, memory.Length, fileId, attachedFileSource ?? PhotoSource.None));
                    return new AddAttachedFileResponse(ResultCodeEnum.OK, string.Empty, fileId);
                }
            }

            // Saved element: invoices and vehicles have their own endpoints, and the invoice call
            // also sends VersionName. Missions and virtual cards go through the generic call with
            // their element type.
            var elementType = GetAttachedFileElementType<T>();
            if (elementType == ElementType.Invoice)
                return await Service.AddInvoiceAttachedFile(User.UserToken, objectId, attachedFile, fileName, attachedFileSource, isEncrypted, VersionName);
            if (elementType == ElementType.Vehicle)
                return await Service.AddVehicleAttachedFile(User.UserToken, objectId, attachedFile, fileName, attachedFileSource, isEncrypted);
            return await Service.AddAttachedFile(User.UserToken, objectId, attachedFile, fileName, attachedFileSource, isEncrypted, elementType);
        }

        /// <summary>
        /// Puts the file in the downloads folder, from the device for an element not saved yet, otherwise from the
        /// server.
        /// </summary>
        public async Task<BaseResponse> GetAttachedFile<T>(Guid objectId, Guid fileId, string fileNameWithExtension, bool objectIsNewItem = false) where T : class, new()
        {
            Stream content;
            if (objectIsNewItem && typeof(T) != typeof(Vehicle))
            {
                // The queue entry is found by LocalFileId, and its file name is then used to read
                // the bytes from the local database. A missing element or id leaves content null.
                var queued = GetAttachedFilesUploadQueue().GetValueByKey(objectId)?.FirstOrDefault(r => r.LocalFileId == fileId);
                content = queued == null ? null : await localDb.GetInvoiceAttachedFile(objectId, queued.FileName);
            }
            else if (objectIsNewItem)
            {
                // The vehicle's in-memory file is matched on Item4, the id given out by
                // AddAttachedFile.
                var file = NewElementAttachedFilesInMemory.GetValueByKey(typeof(T))?.FirstOrDefault(f => f.Item4 == fileId);
                content = file == null ? null : new MemoryStream(file.Item1);
            }
            else
            {
                // Saved element: the content is streamed from the server for the element type
                // derived from T.
                content = await Service.GetAttachedFile(User.UserToken, objectId, fileId, GetAttachedFileElementType<T>(), true);
            }

            // A file missing from whichever store was chosen ends here with NotFound and the
            // generic error text.
            if (content == null)
                return new BaseResponse(ResultCodeEnum.NotFound, Localization.GetLocalizedString("exception.client.unknownError"));

            // Both the source stream and the new local file are disposed once the copy ends,
            // including the MemoryStream made for an in-memory file.
            using (content)
            using (var localFile = await localDb.CreateFileAndGetStream(fileNameWithExtension))
            {
                await content.CopyToAsync(localFile);
            }
            return new BaseResponse(ResultCodeEnum.OK);
        }

        public async Task<DeleteAttachedFileResponse> DeleteAttachedFile<T>(Guid objectId, Guid fileId, bool objectIsNewItem) where T : class, new()
        {
            // Same three-way choice as AddAttachedFile, so a file is removed from the store it was
            // added to.
            if (objectIsNewItem && typeof(T) != typeof(Vehicle))
            {
                // The bool from DeleteLocalAttachedFiles is not checked, so OK and the delete
                // toast are returned even when no queued file matched.
                await DeleteLocalAttachedFiles(objectId, fileId);
                return new DeleteAttachedFileResponse(ResultCodeEnum.OK, Localization.GetLocalizedString("toast.attachedFile.delete"));
            }
            if (objectIsNewItem)
            {
                // A type with no in-memory list is skipped by the null check, and success is still
                // reported.
                NewElementAttachedFilesInMemory.GetValueByKey(typeof(T))?.RemoveAll(f => f.Item4 == fileId);
                return new DeleteAttachedFileResponse(ResultCodeEnum.OK, Localization.GetLocalizedString("toast.attachedFile.delete"));
            }
            return await Service.DeleteAttachedFile(User.UserToken, objectId, fileId, GetAttachedFileElementType<T>());
        }

        /// <summary>
        /// Drops the files of the element (or only the given one) still waiting on the device to be uploaded.
        /// </summary>
        public async Task<bool> DeleteLocalAttachedFiles(Guid objectId, Guid? fileId = null)
        {
            var queue = GetAttachedFilesUploadQueue();
            // Returns false when there is no queue, no entry for the element, or a null entry.
            if (queue == null || !queue.TryGetValue(objectId, out var requests) || requests == null)
                return false;

            // A null fileId selects every queued file of the element. ToList takes a copy, so
            // removing entries from requests inside the loop does not disturb the enumeration.
            var toDelete = requests.Where(r => fileId == null || r.LocalFileId == fileId.Value).ToList();
            foreach (var request in toDelete)
            {
                // The device copy lives under the invoices attached-file folder in a subfolder
                // named after the element id, the same place AddAttachedFile wrote it.
                await localDb.DeleteFile(Path.Combine(InvoicesAttachedFileFolderName, objectId.ToString()), request.FileName);
                requests.Remove(request);
            }
            // An element with no files left is dropped from the queue, so the sync no longer sees
            // an entry for it.
            if (requests.Count == 0)
                queue.Remove(objectId);
            // The queue was changed in place, and writing it back stores the removals.
            SetAttachedFileUploadQueue(queue);
            // True only when at least one queued file was removed.
            return toDelete.Count > 0;
        }

        #endregion

        #region Contacts

        public Task<BaseResponse<Contact>> AddOrUpdateContactOnline(ContactWithContactCompany newContact)
        {
            return Service.AddOrUpdateContact(User.UserToken, newContact);
        }

        public Contact GetContactByIdOnline(Guid contactId)
        {
            // Runs the call on the thread pool and blocks the caller until it ends. A null
            // response gives null instead of a contact.
            return Task.Run(() => Service.GetContactDetails(User.UserToken, contactId)).Result?.ResultItem;
        }

        public Task<ListAndPagesCountResponse<ContactCompany>> GetContactCompanies()
        {
            return Service.GetContactCompaniesWithPaging(User.UserToken);
        }

        public ContactCompany GetContactCompanyByIdOnline(Guid contactCompanyId)
        {
            // Blocks like GetContactByIdOnline and returns null when the response is null.
            return Task.Run(() => Service.GetContactCompanyDetails(User.UserToken, contactCompanyId)).Result?.ResultItem;
        }

        /// <summary>
        /// The companies of the server's list with this name (case ignored).
        /// </summary>
        public async Task<List<ContactCompany>> GetContactCompaniesByNameFromApi(string name)
        {
            // Filters the server's list locally. The result is null when the response or its list
            // is null, and an empty list when no name matches.
            var companies = (await GetContactCompanies())?.List;
            return companies?.Where(company => string.Equals(company.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public List<ContactCompany> GetContactsFromApiOnline()
        {
            // Blocking variant that gives an empty list instead of null when the response or its
            // list is missing.
            return Task.Run(() => GetContactCompanies()).Result?.List ?? new List<ContactCompany>();
        }

        public Task<ListAndPagesCountResponse<ContactCompany>> GetContactsOnline()
        {
            return GetContactCompanies();
        }

        public Task<ListAndPagesCountResponse<ContactWithContactCompany>> GetContactsOnline(ContactAndCompanyContactFilters contactFilter)
        {
            return Service.GetContactsWithPaging(User.UserToken, contactFilter);
        }

        #endregion

        #region Users, companies and account

        public Task<int> GetActiveUsersCount(string userToken)
        {
            return Service.GetActiveUsersCount(userToken);
        }

        public Task<ListAndPagesCountResponse<UserResult>> GetCompanyUsers(string search = null)
        {
            // Lists the users of the current user's company. The search text is passed as the
            // mail-or-name substring filter.
            return Service.ListCompanyUsersWithPaging(User.UserToken, User.Company_Id, new UserFilters(userMailOrNameSubString: search));
        }

        public Task<ListAndPagesCountResponse<ExtendedDelegatedUser>> GetDelegatedUsersWithPaging(string userToken)
        {
            return Service.GetDelegatedUsersWithPaging(userToken, new UserDelegatedFilter());
        }

        public Task<CompaniesSearchResultResponse> GetCompaniesAutoCompleteList(string companyName, string selectedLanguage, string siret = null, string country = null, string vatNumber = null)
        {
            return Service.GetCompaniesAutoCompleteListV2(companyName, selectedLanguage, siret, country, vatNumber);
        }

        /// <summary>
        /// The first company the server knows under this VAT number, or null.
        /// </summary>
        public async Task<CompanyAutoCompleteBackwardsCompatible> GetMerchantInfosByVatNumber(string vatNumber)
        {
            // A blank VAT number returns null without calling the server.
            if (string.IsNullOrWhiteSpace(vatNumber))
                return null;
            // The lookup sends no company name, only the VAT number and the language of the
            // current localization context.
            var response = await Service.GetCompaniesAutoCompleteListV2(null, GetLocContextToUse().UserLanguage, vatNumber: vatNumber);
            return response?.CompaniesSearchResult?.Result?.FirstOrDefault();
        }

        public Task<BaseResponse> UpdateAdditionalInformationForCompany(UpdateCompanyInput updatedCompany)
        {
            return Service.UpdateAdditionalInformationForCompany(User.UserToken, updatedCompany);
        }

        public Task<UpdateUserResponse> UpdateUser(UpdateUserInput updateUserInput)
        {
            return Service.UpdateUser(User.UserToken, updateUserInput);
        }

        /// <summary>
        /// A store purchase counts only when the server accepts its receipt.
        /// </summary>
        public async Task<bool> MobilePayment(string userToken, OfferType offerType, string transactionReceipt, int activeUsers)
        {
            var response = await Service.MobilePayment(userToken, new MobilePaymentTransaction(offerType, transactionReceipt, activeUsers));
            // A null response counts as a refused purchase.
            return response != null && response.IsSuccess;
        }

        public Task<LoginResult> SwapCompany(Guid companyId)
        {
            return Service.SwapCompany(User.UserToken, companyId);
        }

        /// <summary>
        /// Logs in as the delegated user (or back as oneself without delegation): the new login replaces the
        /// current user's data and the main page opens again.
        /// </summary>
        public async Task SwitchUser(Guid companyId, Guid? delegatedId = null, Guid? delegationId = null)
        {
            // The request carries the delegation and delegated user ids. When both are null, the
            // user logs back in as themselves.
            var loginResult = await Service.SwitchUser(User.UserToken, companyId, new UserDelegatedRelationRequest(delegationId, delegatedId), null, VersionName);
            // On failure, the current session is kept and only an error toast is shown.
            if (loginResult == null || !loginResult.IsSuccess)
            {
                Device.QueueToast(Localization.GetLocalizedString("exception.client.unknownError"), type: NoteDeFraisPortable.Device.ToastState.Error);
                return;
            }

            // Logout happens only after the new login has succeeded, so a failed switch never
            // leaves the user logged out. The new login result is then processed as the current
            // user.
            await Logout(false);
            await ProcessLoginResult(loginResult);
            // With no navigation service, the user data is still replaced but no page opens.
            NavigationService?.NavigateTo(ScreenId.Main);
        }

        public Task<UpdateUserPasswordResponse<LoginResult>> TryResetPassword(string expirationDateInTicksStr, string validationCode, bool isPasswordExpiredContext, bool isTemporaryLoginContext, bool setLightSession, UpdateUserPasswordInput updateInput, object activity = null)
        {
            // The reset call is wrapped in a lambda so DoTryResetPassword can show its progress
            // indicator around it and process the login it returns.
            return DoTryResetPassword(() => Service.ResetPassword(expirationDateInTicksStr, validationCode, isTemporaryLoginContext, setLightSession, UserEventSource.FromMobile, isPasswordExpiredContext, updateInput), activity);
        }

        /// <summary>
        /// Runs the reset; when it succeeds with a login, that login becomes the current user.
        /// </summary>
        public async Task<UpdateUserPasswordResponse<LoginResult>> DoTryResetPassword(Func<Task<UpdateUserPasswordResponse<LoginResult>>> resetMethod, object activity = null)
        {
            UpdateUserPasswordResponse<LoginResult> response;
            // The indicator is disposed as soon as the server answers, before any login
            // processing.
            using (Device.GetProgressIndicator(Localization.GetLocalizedString("global.progress.loading"), activity))
            {
                response = await resetMethod();
            }

            // A successful reset that returns no login leaves the current user unchanged. The
            // response is returned to the caller either way.
            if (response != null && response.IsSuccess && response.LoginResult != null)
                await ProcessLoginResult(response.LoginResult);
            return response;
        }

        #endregion

        #region Missions and invoices on the server

        /// <summary>
        /// The company's missions waiting for the current user's decision: in validation for a manager or
        /// validator, validated (to review) for a reviewer.
        /// </summary>
        public async Task<List<MissionsJoinUsersOutput>> ListMissionsToValidate(object context = null, MissionTypeFilter? missionTypeFilter = null)
        {
            // Roles add up: a user who is both a reviewer and a manager or validator gets missions
            // in both the validated and the validating state.
            var missionStates = new List<MissionState>();
            if (IsReviewer())
                missionStates.Add(MissionState.Valided);
            if (User.IsManagerOrValidator)
                missionStates.Add(MissionState.Validating);
            // With neither role, an empty list is returned without a server call or progress
            // indicator.
            if (missionStates.Count == 0)
                return new List<MissionsJoinUsersOutput>();

            using (Device.GetProgressIndicator(Localization.GetLocalizedString("global.progress.loading"), context))
            {
                // The company's missions are asked for in the validator function, limited to those
                // the user has to decide on.
                var response = await Service.ListCompanyMissionsFiltered(User.UserToken, User.Company_Id, UserFunction.Validator,
                    new MissionFilters(missionTypeFilter, missionStates: missionStates, bringOnlyMissionsToValidate: true));
                // A null response gives an empty list.
                return response?.MissionsJoinUsersOutput ?? new List<MissionsJoinUsersOutput>();
            }
        }

        public Task<List<ExtendedInvoice>> GetInvoicesFromServer(Guid missionId, string clientVersion)
        {
            // The invoices of one mission, as seen by a validator, with the client version passed
            // along.
            return Service.GetInvoices(User.UserToken, UserFunction.Validator, new InvoiceFilters(missionId: missionId), clientVersion: clientVersion);
        }

        public Task<BaseResponse<ExtendedInvoice>> GetMissionOrderDetails(Guid missionOrderId, string clientVersion)
        {
            return Service.GetMissionOrderDetails(User.UserToken, missionOrderId, clientVersion: clientVersion);
        }

        /// <summary>
        /// Validates the mission, or rejects it (with the invoices to reject), with the approver's message.
        /// </summary>
        public Task<UpdateMissionStateResponse> UpdateMissionStatus(Guid missionId, string message, bool doValidate, List<Guid> invoiceIdsToReject)
        {
            // The list of invoice ids to reject is sent for both operations, and the message is
            // sent as the approver's comment.
            var input = new UpdateMissionStateInput(missionId, doValidate ? OperationType.Validate : OperationType.Reject, invoiceIdsToReject, null, message);
            return Service.UpdateMissionStatus(User.UserToken, input, UserFunction.Validator);
        }

        public Task<ComputesMileagesResponse> GetComputedCummulatedDistance(CancellationToken cancellationToken, Guid vehicleId, decimal currentDistance, DateTime date, Guid? invoiceIdBeingEdited = null, bool toReimburse = true, Guid? projectId = null, Guid? customFieldValueId = null, int? trips = null)
        {
            // The input combines the vehicle, the new distance and the date with the current
            // user's id and the invoice, project, custom field and trip context. The cancellation
            // token is passed so the caller can cancel a computation it no longer needs.
            var input = new ComputeMileagesInput(vehicleId, currentDistance, date, User.Id, invoiceIdBeingEdited, projectId, customFieldValueId, toReimburse, trips);
            return Service.ComputeCummulatedDistanceMobile(User.UserToken, input, cancellationToken: cancellationToken);
        }

        #endregion

        #region Advances and rules

        /// <summary>
        /// The amount deducted from an advance (in the advance's currency and in the company currency) for an
        /// amount of the element's currency, at the element's date.
        /// </summary>
        public async Task<(decimal? ConvertedDeductedValue, decimal? ConvertedPrice)> GetConvertedDeductedValues(decimal? deductedValueFromElementInElementCurrency, string elementCurrency, DateTime dateInvoice)
        {
            // A missing amount, a missing currency or no logged-in user gives (null, null) without
            // conversion.
            if (!deductedValueFromElementInElementCurrency.HasValue || string.IsNullOrEmpty(elementCurrency) || User == null)
                return (null, null);

            var valueStr = TryProcessDecimalToString(deductedValueFromElementInElementCurrency.Value, elementCurrency, false);
            // Both conversions start from the same formatted string. The first tuple item is in
            // the user's local currency and the second in the company currency.
            var inLocalCurrency = await ConvertValue(elementCurrency, dateInvoice, valueStr, User.GetLocalCurrency());
            var inCompanyCurrency = await ConvertValue(elementCurrency, dateInvoice, valueStr, User.Currency);
            return (inLocalCurrency, inCompanyCurrency);
        }

        /// <summary>
        /// The part of the expense taken from the advance of the payment instrument, in the advance's currency:
        /// the amount to reimburse when one is entered, otherwise the expense total.
        /// </summary>
        public async Task<string> CalculateDeductedValueFromAdvance(Invoice invoice, string invoiceTotalValue, string invoiceTotalValueInCurrency, string valueToReimburse, string selectedInvoiceCurrency, Guid? oldPaymentInstrumentId, PaymentInstrument selectedPaymentInstrument)
        {
            if (selectedPaymentInstrument == null)
                return string.Empty;

            // Precedence: the amount to reimburse when one is filled, otherwise the invoice total,
            // in the selected currency or else the invoice's.
            var amount = !string.IsNullOrWhiteSpace(valueToReimburse) ? valueToReimburse : invoiceTotalValue;
            var currency = selectedInvoiceCurrency ?? invoice?.Currency;
            // When both are blank, the total already in company currency is used. For example,
            // blank, blank and "120" gives 120 in User.Currency.
            if (string.IsNullOrWhiteSpace(amount) && !string.IsNullOrWhiteSpace(invoiceTotalValueInCurrency))
            {
                amount = invoiceTotalValueInCurrency;
                currency = User.Currency;
            }

            // The target is the payment instrument's currency, at the invoice date or, failing
            // that, its creation date.
            return await ConvertValueToDisplay(currency, invoice?.GetDateInvoiceOrDateCreation(), amount, selectedPaymentInstrument.Currency);
        }

        /// <summary>
        /// An amount to reimburse given in the rule's currency, in the company currency at the given date.
        /// </summary>
        public Task<decimal?> TryConvertValueToReimburseInCompanyCurrency(decimal valueToReimburse, RulesResult rulesResult, DateTime? date)
        {
            // Falls back to the company currency when there is no rule or the rule has no
            // currency, in which case the conversion goes from the company currency to itself.
            var currency = rulesResult?.Currency ?? User.Currency;
            return ConvertValue(currency, date, TryProcessDecimalToString(valueToReimburse, currency, false), User.Currency);
        }

        /// <summary>
        /// The category's reimbursement rate (a percentage) applied to the amount; null when the amount is no
        /// number, 0 when the expense is not to be reimbursed.
        /// </summary>
        public decimal? ApplyCategoryReimbursementRateAndGetInvoiceValueToReimburseAsDecimal(string convertedValue, bool isToReimburse, decimal? reimbursementRate, Category category)
        {
            // This check comes first, so an expense not to be reimbursed gives 0 even when the
            // amount cannot be parsed.
            if (!isToReimburse)
                return 0;
            if (!TryParseDecimal(convertedValue, out var value))
                return null;
            // Example: "80" with a rate of 50 gives 80 × 50 / 100 = 40, rounded for the company
            // currency. Without a rate, the parsed value is returned unrounded.
            return reimbursementRate.HasValue ? (value * reimbursementRate.Value / 100).GetRoundedValueFromCurrency(User.Currency) : value;
        }

        public static Dictionary<Guid, string> ConvertCustomFieldValueIdToString(Dictionary<Guid, CustomFieldValue> customFieldValues)
        {
            // A null dictionary gives null, and a null value gives a null string for its key.
            return customFieldValues?.ToDictionary(pair => pair.Key, pair => pair.Value?.Id.ToString());
        }

        public Task<RulesResult> CheckRuleForNotification(Invoice invoice, Dictionary<Guid, CustomFieldValue> customFieldValues, Category selectedCategory, string lodgingCellValue, List<Guest> selectedCoworkers,
            string valueInCurrencyStr, bool isBillable, bool toReimburse, Country selectedCountry, DateTime? selectedDate, decimal units, Guid? projectId,
            bool shouldSetValueOnFlatRateRule = false, string invoiceValue = null, string selectedCurrency = null, decimal? rate = null)
        {
            // The selected currency overrides the invoice's. HasContactByType is called with true
            // and with false to derive two separate flags from the same guest list, and the custom
            // field values are reduced to their ids.
            return this.CheckRules(selectedCategory, units, valueInCurrencyStr, selectedCurrency ?? invoice?.Currency, isBillable, toReimburse, selectedCountry,
                HasContactByType(selectedCoworkers, true), HasContactByType(selectedCoworkers, false), selectedDate, rate,
                customFields: ConvertCustomFieldValueIdToString(customFieldValues), projectId: projectId, shouldSetValueOnFlatRateRule: shouldSetValueOnFlatRateRule,
                invoiceValue: invoiceValue, invoiceId: invoice?.Id, guests: selectedCoworkers);
        }

        /// <summary>
        /// With a flat-rate rule, the expense takes the rule's amount for its units, in the rule's currency
        /// (the selected one when the rule has none). Null when there is nothing to set.
        /// </summary>
        public Task<KeyValuePair<string, string>?> GetValueAnCurrencyWhenCatgoryChangedAndReimbursableByFlatRateRule(bool shouldSetValueOnFlatRateRule, RulesResult rulesResult, decimal units, DateTime? invoiceDate, string selectedCurrency, bool isNewItem, string currentValueStr)
        {
            // Returns null unless the caller asks for it, the rule is flat-rate and the rule has a
            // budget.
            if (!shouldSetValueOnFlatRateRule || rulesResult?.RuleType != RuleType.ReimbursableByFlatRate || !rulesResult.HasBudget())
                return Task.FromResult<KeyValuePair<string, string>?>(null);

            var currency = rulesResult.Currency ?? selectedCurrency;
            // HasBudget was checked above, so the available budget for these units is read
            // directly and formatted in the chosen currency.
            var value = TryProcessDecimalToString(rulesResult.GetAvailableBudget(units).Value, currency);
            return Task.FromResult<KeyValuePair<string, string>?>(new KeyValuePair<string, string>(value, currency));
        }

        /// <summary>
        /// A total read by OCR stays the expense's total under a flat-rate rule.
        /// </summary>
        public bool ShouldSetTTCOfOcrForRuleType(Invoice invoice, RuleType? ruleType)
        {
            // All four conditions must hold: an invoice from OCR with a read value, under a
            // flat-rate rule.
            return invoice != null && invoice.IsFromOcr && invoice.OcrValue.HasValue && ruleType == RuleType.ReimbursableByFlatRate;
        }

        #endregion
    }
}
