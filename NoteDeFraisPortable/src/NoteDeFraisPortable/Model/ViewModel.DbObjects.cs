/*
 * Handles local-database work for the view model: reading and writing records, images and invoice
 * state, plus a few display and lookup helpers. Writes run against a fresh database context. The
 * add, update and delete paths collect the UI collection changes they need as (action, object)
 * pairs in a list, and ExecuteAll then runs them through the caller's dispatch delegate once the
 * database work is done. Adding an invoice from a photo uses a bounded retry loop around the
 * insert, runs the queued UI actions, and then queues the image for upload. The remaining read
 * methods pass straight through to localDb, and most image calls do too.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Net.Http;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Common.Taxes;
using Acr.UserDialogs;
using Bratera.Service.Common.Storage;
using Bratera.Foundations.ImageToolKit;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.AppCenter.Analytics;
using Bratera.Device;
using SQLite.Net;
using Xamarin.Essentials;
using Point = Xamarin.Forms.Point;
using System.Text.Json;
using Bratera.Foundations.ExchangeRates;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Picks the reimbursement rate to show for a category. An explicit selection wins when a
        /// candidate list exists; otherwise the user's per-category default from the configuration
        /// settings is used, and null is returned when neither applies.
        /// </summary>
        public decimal? GetSelectedReimbursementRate(Category category, List<decimal> selectedCategoryReimbursementRatesList, decimal? selectedRate)
        {
            // If a rate is selected but missing from a non-empty list, the result is 0, not null,
            // because FirstOrDefault on decimals yields 0. For example, list {0.5, 1} with
            // selection 0.8 returns 0 and never reaches the default lookup.
            if (selectedRate.HasValue && !selectedCategoryReimbursementRatesList.IsNullOrEmpty())
            {
                return selectedCategoryReimbursementRatesList.FirstOrDefault(r => r == selectedRate.Value);
            }

            //if we are here, we'll tru to set the rate by default
            if (category != null)
            {
                // Reached when there is no selection or no candidate list, for example a freshly
                // chosen category. In that case the user's configured default for that category id
                // is used.
                Dictionary<Guid, decimal> defaultCategoriesReimbursementRates = CategoriesHelper.GetUserDefaultCategoriesReimbursementRates(User.UserConfigurationSettings);

                if ((defaultCategoriesReimbursementRates != null) && defaultCategoriesReimbursementRates.ContainsKey(category.Id))
                {
                    return defaultCategoriesReimbursementRates[category.Id];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true when a stored contact with the same first name, last name and mail would
        /// clash with the new one. A null contact, or no match at all, returns false.
        /// </summary>
        public bool IsContactDuplicated(Contact contact)
        {
            if (contact != null)
            {
                List<Contact> contacts = localDb.GetFiltredContacts(contact.FirstName, contact.LastName, contact.Mail);
                if (!contacts.IsNullOrEmpty())
                {
                    // Stops at the first clashing match. Unshared matches owned by other users are
                    // skipped, so if every match is of that kind the result is false.
                    foreach (Contact c in contacts)
                    {
                        if (c.IsShared) // a shared contact with same name and mail can`t be created.
                            return true;

                        if (User.Id.Equals(c.User_Id)) // if the not shared contact isn't from the same user we can create it.
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Formats the invoice amount without any tip. For example, a value of 50 with VAT tips of
        /// 5 displays 45 in the invoice currency. A null invoice or null value gives an empty
        /// string.
        /// </summary>
        public string GetInvoiceValueToDisplay(Invoice invoice)
        {
            if (invoice != null && invoice.Value != null)
            {
                var vat = invoice.GetVAT();

                return vat?.Tips != null
                    ? this.TryProcessDecimalToString(invoice.Value.Value - vat.Tips.Value, invoice.Currency)
                    : this.TryProcessDecimalToString(invoice.Value.Value, invoice.Currency);
            }
            return string.Empty;
        }

        /// <summary>
        /// Formats the signed amount produced by GetDecimalCreditValueIfNeeded in the given
        /// currency.
        /// </summary>
        public string GetCreditValueIfNeeded(bool isCredit, decimal value, string currency)
        {
            return this.TryProcessDecimalToString(GetDecimalCreditValueIfNeeded(isCredit, value), currency);
        }

        /// <summary>
        /// Forces the sign from the flag, whatever the sign of the input. For example, (false,
        /// -12.5) gives 12.5 and (true, 12.5) gives -12.5. A value of 0 stays 0 either way.
        /// </summary>
        public static decimal GetDecimalCreditValueIfNeeded(bool isCredit, decimal value)
        {
            var absolutValue = Math.Abs(value);
            return isCredit ? decimal.Negate(absolutValue) : absolutValue;
        }

        /// <summary>
        /// Perform an operation to the Database that concerns 'obj' (USING SAME CONTEXT) and executes all the required local DISPATCH actions.
        /// Normally, it is called from the UI (ViewModel) so the actions should dispatch locally afterwards.
        /// </summary>
        /// <param name="obj">Object to operate on (Add, Remove, Update, etc.)</param>
        /// <param name="dispatch">Dispatch</param>
        /// <param name="dbOperation">IMPORTANT : Method that should be passed needs to respect this signature !</param>
        public void PerformOperationOnDBObject<T>(T obj, Action<Action> dispatch, Action<T, Action<Action>, ILocalDbContext, List<Tuple<Action, object>>, object> dbOperation, object uiContext = null) where T : class
        {
            // The context is disposed only after ExecuteAll has run, so the UI actions are
            // dispatched while it is still open.
            using (var ctx = localDb.GetNewDbContext())
            {
                // Filled by dbOperation with UI changes. These are run afterwards instead of
                // inside the database operation itself.
                List<Tuple<Action, object>> actionsToExecuteOnUI = new();

                // Perform Db operation
                dbOperation(obj, dispatch, ctx, actionsToExecuteOnUI, uiContext);

                // Execute all actions on UI if needed
                ExecuteAll(actionsToExecuteOnUI, dispatch);
            }
        }

        /// <summary>
        /// Add specific object to database.
        /// Creates new context AND EXECUTES LOCALLY ALL REQUIRED DISPATCHES.
        /// </summary>
        ///   <param name="obj">Object to be added</param>
        ///   <param name="dispatch">Method to dispatch to the UI</param>
        /// <param name="uiContext">Context to execute dispatch on the UI</param>
        public void AddDBObject<T>(T obj, Action<Action> dispatch, object uiContext = null) where T : class
        {
            // The method group binds to the five-argument AddDBObject overload below, whose
            // signature matches dbOperation.
            PerformOperationOnDBObject(obj, dispatch, AddDBObject, uiContext);
        }

        /// <summary>
        /// Update specific object to database/
        /// Creates new context AND EXECUTES LOCALLY ALL REQUIRED DISPATCHES.
        /// </summary>
        /// <param name="obj">Object to be updated</param>
        /// <param name="dispatch">Method to dispatch to the UI</param>
        /// <param name="uiContext">Context to execute dispatch on the UI</param>
        public void UpdateDBObject<T>(T obj, Action<Action> dispatch, object uiContext = null) where T : class
        {
            using (var ctx = localDb.GetNewDbContext())
            {
                List<Tuple<Action, object>> actionsToExecuteOnUI = new List<Tuple<Action, object>>();

                // Builds the type-specific update delegate for this object and context, then
                // invokes it right away with the same context and action list. The UI actions it
                // queued are dispatched while the context is still open.
                var updateFunction = GetUpdateDBObjectFunction(obj, dispatch, ctx, actionsToExecuteOnUI, true);
                updateFunction(dispatch, ctx, actionsToExecuteOnUI, obj);
                ExecuteAll(actionsToExecuteOnUI, dispatch);
            }
        }

        /// <summary>
        /// Tracks payment-OCR progress per invoice in InvoicesInPaymentOcr. A null state removes
        /// the invoice's entry; any other state overwrites it.
        /// </summary>
        public void UpdateInvoicePaymentOcrState(Guid invoiceId, PaymentOcrReceiptState? paymentOcrReceiptState = null)
        {
            if (paymentOcrReceiptState != null)
            {
                InvoicesInPaymentOcr[invoiceId] = paymentOcrReceiptState.Value;

                if (paymentOcrReceiptState == PaymentOcrReceiptState.ReceiptIsProcessing)
                {
                    // We don't need anymore to go to the new receipt as it is already on Modif Page so we don't want BounceController to take us to this page again when creating a new invoice
                    InvoiceIdForNavigation = null;
                }
            }
            else
            {
                InvoicesInPaymentOcr.Remove(invoiceId);
            }
        }

        /// <summary>
        /// Records that a photo was attached to an existing invoice. Nothing happens if the invoice
        /// is not found or no new photo was added.
        /// </summary>
        public void UpdateInvoiceReceiptFields(Action<Action> dispatch, Guid invoiceId, bool addedNewPhoto, string addedPhotoFileType, PhotoSource? photoSource)
        {
            var invoice = GetInvoice(invoiceId);
            if (invoice != null)
            {
                if (addedNewPhoto)
                {
                    // HasPhoto is read before it is set to true below. So a first photo always
                    // clears FileType to null, and only a later photo with a non-empty type stores
                    // that type.
                    invoice.FileType = (invoice.HasPhoto && !string.IsNullOrEmpty(addedPhotoFileType)) ? addedPhotoFileType : null;
                    // Bumping the version and marking the invoice NotSynced lets the change be
                    // picked up as local work to send. The photo source falls back to InApp when
                    // none is given.
                    invoice.PhotoVersion++;
                    invoice.HasPhoto = true;
                    invoice.SyncState = SyncState.NotSynced;
                    invoice.PhotoSource = photoSource.HasValue ? photoSource : PhotoSource.InApp;
                    UpdateDBObject(invoice, dispatch);
                }
            }
        }

        /// <summary>
        /// Overwrites only the photo source and then saves through UpdateDBObject. An unknown id
        /// does nothing.
        /// </summary>
        public void UpdateInvoicePhotoSource(Guid invoiceId, PhotoSource photoSource, Action<Action> dispatch)
        {
            var invoice = GetInvoice(invoiceId);
            if (invoice != null)
            {
                invoice.PhotoSource = photoSource;
                UpdateDBObject(invoice, dispatch);
            }
        }

        /// <summary>
        /// Delete passed object from DB.
        /// Creates new context AND EXECUTES LOCALLY ALL REQUIRED DISPATCHES.
        /// </summary>
        /// <param name="obj">Dbobject to delete.</param>
        /// <param name="dispatch">Actions dispatcher.</param>
        /// <param name="uiContext">UI context in which dispatch will be executed.</param>
        public void DeleteDBObject<T>(T obj, Action<Action> dispatch, object uiContext = null) where T : class
        {
            // Like AddDBObject, this binds to the DeleteDBObject overload with the dbOperation
            // signature, inside a fresh context.
            PerformOperationOnDBObject(obj, dispatch, DeleteDBObject, uiContext);
        }

        /// <summary>
        /// Gets the invoice.
        /// </summary>
        /// <returns>The Invoice.</returns>
        /// <param name="id">Invoice ID.</param>
        public Invoice GetInvoice(Guid id)
        {
            return localDb.GetInvoice(id);
        }

        public Mission GetMission(Guid id)
        {
            return localDb.GetMission(id);
        }

        public Category GetCategory(Guid id)
        {
            return localDb.GetCategory(id);
        }

        /// <summary>
        /// A string that does not parse as a Guid gives null instead of throwing.
        /// </summary>
        public Category GetCategory(string id)
        {
            Category category = null;
            if (Guid.TryParse(id, out var categoryGuid))
            {
                category = GetCategory(categoryGuid);
            }
            return category;
        }

        /// <summary>
        /// Returns an empty string for a null category, so callers can store or compare ids without
        /// null checks.
        /// </summary>
        public static string GetCategoryIdStr(Category category)
        {
            return category != null ? category.Id.ToString() : string.Empty;
        }

        public InvoiceTransaction GetInvoiceTransaction(Guid id)
        {
            return localDb.GetInvoiceTransaction(id);
        }

        public InvoiceTransaction GetInvoiceTransactionByTransactionId(Guid transactionId)
        {
            return localDb.GetInvoiceTransactionByTransactionId(transactionId);
        }

        public Absence GetAbsence(Guid id)
        {
            return localDb.GetAbsence(id);
        }

        public Vehicle GetVehicle(Guid id)
        {
            return localDb.GetVehicle(id);
        }

        public T GetElementById<T>(Guid id) where T : class, new()
        {
            return localDb.GetElementById<T>(id);
        }

        /// <summary>
        /// addMethod supplies the value for this image id; the get-or-add is delegated to localDb.
        /// </summary>
        public object GetOrAddSmallImageCache(Guid imageId, Func<object> addMethod)
        {
            return localDb.GetOrAddSmallImageCache(imageId, addMethod);
        }

        #region Images

        public async Task AddLocalImage(Guid imageId, Stream imageStream)
        {
            await localDb.AddImage(imageId, imageStream);
        }

        public async Task<Stream> CreateImageFileAndGetStream(Guid id, string suffix = null)
        {
            return await localDb.CreateImageAndGetStream(id, suffix);
        }

        public async Task<Stream> CreateFileAndGetStream(string fileName)
        {
            return await localDb.CreateFileAndGetStream(fileName);
        }

        /// <summary>
        /// Pending background transfers for the image are removed first, where the device supports
        /// them. Then the local copy is deleted, then the server copy using the user token.
        /// </summary>
        public async Task DeleteImage(Guid imageId)
        {
            try
            {
                if (Device.SupportsBackgroundTransfer)
                {
                    Device.DeleteBackgroundTransferRequests(imageId);
                }
                await localDb.DeleteImage(imageId);
                // The empty catch swallows every failure, so a failed local delete also skips the
                // server delete and the caller is not told.
                await Service.DeleteImage(User.UserToken, imageId);
            }
            catch { }
        }

        /// <summary>
        /// Adds the invoice locally and queues its image, then starts a sync straight away with the
        /// same dispatch and UI context.
        /// </summary>
        public void AddNewInvoiceFromPictureAndSync(Invoice invoice, GpsData gpsData, Action<Action> dispatch, PhotoSource? photoSource, object uiContext = null, bool shouldTranslateToast = false, bool? doSplit = null)
        {
            AddNewInvoiceFromPicture(invoice, gpsData, dispatch, photoSource, uiContext, shouldTranslateToast, doSplit);
            Sync(dispatch, uiContext);
        }

        /// <summary>
        /// This method should be called when an image is successfully acquired from the invoice to add.
        /// Photo goes into local database and will be sync afterwards.
        /// </summary>
        /// <param name="invoice">New invoice to add in local DB.</param>
        public void AddNewInvoiceFromPicture(Invoice invoice, GpsData gpsData, Action<Action> dispatch, PhotoSource? photoSource, object uiContext = null, bool shouldTranslateToast = false, bool? doSplit = null)
        {
            // Records an analytics event with the invoice id and whether GPS data was supplied,
            // before any database work.
            Device.AppCenterTrackEvent(
                eventName: "AddNewInvoiceFromPicture", 
                eventProperties: new Dictionary<string, string>
                {
                    { "DoOcr", "true" },
                    { "GpsDataNonNull", (gpsData != null).ToString() },
                    { "InvoiceId", invoice.Id.ToString() }
                }
            );
            // One list is shared by every retry, so the UI actions it collects are dispatched
            // once, after the loop.
            List<Tuple<Action, object>> actionsToExecuteOnUI = new();
            // An empty name is replaced by a localized default that is built with the current
            // time.
            if (string.IsNullOrEmpty(invoice.Name))
                invoice.Name = Localization.GetLocalizedString("invoice.default.name", DateTime.Now);

            // Copy Invoice into DB
            int tries = 10;
            // Up to 10 attempts, each with a new context. Only SQLiteException is retried; any
            // other exception leaves the method.
            for (int i = 1; i <= tries; i++)
            {
                try
                {
                    using (var ctx = localDb.GetNewDbContext())
                    {
					    invoice.PhotoSource = photoSource;
                        AddDBObject(invoice, dispatch, ctx, actionsToExecuteOnUI);
                    }
                }
                catch (SQLiteException e)
                {
                    // On the final attempt the error is reported with the invoice serialized as
                    // JSON. Earlier attempts track the message and block the calling thread for
                    // 500 ms before trying again.
                    if (i == tries)
                        Device.AppCenterReportException(e, new Dictionary<string, string> { { "Poisonous object", invoice.ToSerializedString(SerializationType.Json) } });
                    else
                    {
                        Device.AppCenterTrackEvent(e.Message);
                        Task.Delay(500).Wait();
                    }

                    continue;
                }
                // Reached only when the insert did not throw.
                break; // if there is no exception
            }

            // Execute actions on UI
            ExecuteAll(actionsToExecuteOnUI, dispatch);

            // The image is queued for upload after the record is written. The extra arguments
            // carry the GPS data and the optional split choice.
            QueueImageForUpload(invoice.Id, gpsData, true, doSplit);
        }

        /// <summary>
        /// ConfigureAwait(false) means the continuation does not resume on the captured context.
        /// Any failure is logged with a toast, reported as an event, and gives null, so callers
        /// must check for null.
        /// </summary>
        public async Task<Stream> GetImage(Guid imageId)
        {
            try
            {
                return await localDb.GetImage(imageId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.Trace($"{e.Message} {e.StackTrace}", showToast: true, toastTitle: nameof(GetImage));
                AppCenterReportExceptionAsEvent(e);
                return null;
            }
        }

        public async Task<string> GetImagePath(Guid imgId)
        {
            return await localDb.GetImagePath(imgId);
        }

        #endregion

        #region Add/Update/Delete from local database

        /// <summary>
        /// Stores obj in the local database within the given context, and queues the matching
        /// in-memory collection update in actionsToExecuteOnUI instead of running it. The caller
        /// then dispatches the queued actions.
        /// </summary>
        public void AddDBObject<T>(T obj, Action<Action> dispatch, ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, object uiContext = null) where T : class
        {
            // Set before the type checks, so it is true even when an unknown type makes the method
            // throw below.
            isDbDirty = true;

            // Cast
            var invoice = obj as Invoice;
            var mission = obj as Mission;
            var paymentInstrument = obj as PaymentInstrument;
            var category = obj as Category;
            var vehicle = obj as Vehicle;
            var vehicleAssignment = obj as VehicleAssignment;
            var virtualCard = obj as VirtualCard;
            var project = obj as Project;
            var userProject = obj as UserProject;
            var rule = obj as Rule;
            var contactCompany = obj as ContactCompany;
            var contact = obj as Contact;
            var customField = obj as CustomField;
            var customFieldValue = obj as CustomFieldValue;
            var tag = obj as Tag;
            var tagAssignment = obj as TagAssignment;
            var transaction = obj as Transaction;
            var invoiceTransaction = obj as InvoiceTransaction;
            var absence = obj as Absence;

            if (invoice != null)
            {
                // The invoice is converted to its exact type first, and that converted instance is
                // both stored and added to the UI list.
                var invoiceToAdd = Invoice.GetInvoiceAsExactType(invoice);

                localDb.AddInvoice(invoiceToAdd, dbContext);

                var invoiceMission = localDb.GetMission(invoiceToAdd.Mission_Id);
                // A missing mission, or one in SentLocalChanges, only writes a trace with a toast.
                // The invoice has already been stored above.
                if (invoiceMission == null || invoiceMission.SyncState == SyncState.SentLocalChanges)
                {
                    Logger.Trace($"Rejecting invoice {invoiceToAdd.Id} add, mission {invoiceToAdd.Mission_Id} is non-existing", showToast: true, toastTitle: nameof(AddDBObject));
                }
                // Only invoice and subscription use types appear in Invoices. Other use types are
                // stored but not added to that collection.
                if (invoice.IsInvoiceUseType() || invoice.IsSubscriptionUseType())
                {
                    actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => { Invoices.Add(invoiceToAdd); InternalSwitchHasNoInvoice(invoiceToAdd); }, invoiceToAdd));
                }
            }
            else if (mission != null)
            {
                // Missions are converted to their exact type in the same way as invoices.
                var missionToAdd = Mission.GetMissionAsExactType(mission);

                localDb.AddMission(missionToAdd, dbContext);

                // Advance missions are stored but kept out of the Missions collection.
                if (mission.MissionType != MissionType.Advance)
                {
                    actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Missions.Add(missionToAdd), missionToAdd));
                }
            }
            else if (paymentInstrument != null)
            {
                localDb.AddPaymentInstrument(paymentInstrument, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => PaymentInstruments.Add(paymentInstrument), paymentInstrument));
            }
            else if (category != null)
            {
                localDb.AddCategory(category, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Categories.Add(category), category));
            }
            else if (rule != null)
            {
                // Only invoice and virtual card rule element types are stored. Other rules are
                // ignored without an error, and no UI action is queued for them.
                if (rule.IsInvoiceRuleElementType() || rule.IsVirtualCardRuleElementType())
                {
                    localDb.AddRule(rule, dbContext);
                    if (rule.IsInvoiceRuleElementType())
                    {
                        actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => InvoiceRules.Add(rule), rule));
                    }
                    else if (rule.IsVirtualCardRuleElementType())
                    {
                        actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => VirtualCardRules.Add(rule), rule));
                    }
                }
            }
            else if (vehicle != null)
            {
                localDb.AddVehicle(vehicle, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Vehicles.Add(vehicle), vehicle));
            }
            else if (project != null)
            {
                localDb.AddProject(project, dbContext);
                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Projects.Add(project), project));
            }
            else if (userProject != null)
            {
                localDb.AddUserProject(userProject, dbContext);
                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => UserProjects.Add(userProject), userProject));
            }
            else if (contact != null)
            {
                localDb.AddContact(contact, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Contacts.Add(contact), contact));
            }
            else if (contactCompany != null)
            {
                // Contains uses ContactCompany's equality. A company already in the collection is
                // neither stored again nor added to the UI list.
                if (!ContactCompanies.Contains(contactCompany)) // Contact Companies are created each time since there are no ID for them
                {
                    localDb.AddContactCompany(contactCompany, dbContext);

                    actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => ContactCompanies.Add(contactCompany), contactCompany));
                }
            }
            else if (customField != null)
            {
                localDb.AddCustomField(customField, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => CustomFields.Add(customField), customField));
            }
            else if (customFieldValue != null)
            {
                localDb.AddCustomFieldValue(customFieldValue, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => CustomFieldValues.Add(customFieldValue), customFieldValue));
            }
            else if (tag != null)
            {
                localDb.AddTag(tag, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Tags.Add(tag), tag));
            }
            else if (vehicleAssignment != null)
            {
                localDb.AddVehicleAssignment(vehicleAssignment, dbContext);
                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => VehicleAssignments.Add(vehicleAssignment), vehicleAssignment));
            }
            else if (virtualCard != null)
            {
                localDb.AddVirtualCard(virtualCard, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => VirtualCards.Add(virtualCard), virtualCard));
            }
            else if (tagAssignment != null)
            {
                localDb.AddTagAssignment(tagAssignment, dbContext);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => TagAssignments.Add(tagAssignment), tagAssignment));
            }
            else if (transaction != null)
            {
                // Transactions, invoice transactions and absences are added without dbContext, so
                // they do not use the caller's context.
                localDb.AddTransaction(transaction);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Transactions.Add(transaction), transaction));
            }
            else if (invoiceTransaction != null)
            {
                localDb.AddInvoiceTransaction(invoiceTransaction);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => InvoiceTransactions.Add(invoiceTransaction), invoiceTransaction));
            }
            else if (absence != null)
            {
                localDb.AddAbsence(absence);

                actionsToExecuteOnUI.Add(new Tuple<Action, object>(() => Absences.Add(absence), absence));
            }
            else
            {
                // Any type not handled above throws, which leaves the caller's action list without
                // an entry for this object.
                throw new ArgumentException(obj.GetType() + " is unknown");
            }
        }
        #endregion
    }
}
