/*
 * Keeps the local database and the view model's observable collections in step when entities are
 * created, changed, deleted or reassigned. Each UpdateDBObject_ method writes one entity through
 * localDb inside the given dbContext right away, but only queues its collection change as an
 * (action, entity) tuple in actionsToExecuteOnUI; DeleteDBObject does the same for removals,
 * choosing the branch by the object's runtime type. The public delete, dissociate and assign
 * methods mark items with a SyncState, push them through UpdateDBObject, queue toasts and then
 * call Sync. UpdateItemInObservableCollection, DeleteFrom and GetItemFrom are the collection
 * helpers they all share.
 */
using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Stores the company in the current context and queues an in-place refresh of
        /// ContactCompanies. Unlike the other UpdateDBObject_ methods in this class, a Delete sync
        /// state does not queue a removal here, so the item stays in the collection with its
        /// updated values.
        /// </summary>
        private void UpdateDBObject_ContactCompany(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, ContactCompany> collectionCache, ContactCompany contactCompany)
        {
            localDb.UpdateContactCompany(contactCompany, dbContext);
            // The database write above happens now; the collection change is only queued. The
            // second tuple item carries the entity the action concerns.
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        UpdateItemInObservableCollection(ContactCompanies, collectionCache, contactCompany);
                    }
                    , contactCompany
                )
            );
        }

        /// <summary>
        /// Same write-then-queue pattern as the other entity updates, with a removal added when the
        /// incoming contact carries the Delete sync state.
        /// </summary>
        private void UpdateDBObject_Contact(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, Contact> collectionCache, Contact contact)
        {
            localDb.UpdateContact(contact, dbContext);
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        // Contacts may not be populated when the action runs, and then the whole
                        // collection step is skipped, including the removal.
                        if (Contacts != null)
                        {
                            UpdateItemInObservableCollection(Contacts, collectionCache, contact);
                            // The update runs first and returns false for an id that is not in the
                            // collection; the removal after it is likewise a no-op in that case,
                            // so a deleted contact that was never listed leaves the collection
                            // unchanged.
                            if (contact.SyncState == SyncState.Delete)
                            {
                                DeleteFrom(Contacts, contact.Id);
                            }
                        }
                    }
                    , contact
                )
            );
        }

        /// <summary>
        /// A user project in Delete state is first updated in place and then removed, so after the
        /// queued action it no longer appears in UserProjects.
        /// </summary>
        private void UpdateDBObject_UserProject(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, UserProject> collectionCache, UserProject newUserProject)
        {
            localDb.UpdateUserProject(newUserProject, dbContext);
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        UpdateItemInObservableCollection(UserProjects, collectionCache, newUserProject);
                        if (newUserProject.SyncState == SyncState.Delete)
                        {
                            DeleteFrom(UserProjects, newUserProject.Id);
                        }
                    }
                    , newUserProject
                )
            );
        }

        /// <summary>
        /// The optional UserProject only decides whether a removal happens: with the default null,
        /// a project in Delete state is only updated in place in Projects and stays listed.
        /// </summary>
        private void UpdateDBObject_Project(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, Project> collectionCache, Project newProject, UserProject newUserProject = null)
        {
            localDb.UpdateProject(newProject, dbContext);
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        UpdateItemInObservableCollection(Projects, collectionCache, newProject);
                        if (newProject.SyncState == SyncState.Delete && newUserProject != null)
                        {
                            DeleteFrom(Projects, newUserProject.Id);
                        }
                    }
                    , newProject
                )
            );
        }

        /// <summary>
        /// The entity is converted to its exact type before it is stored, while the queued action
        /// wraps the incoming newVehicle in a new ExtendedVehicle. HasWorkflowByVehicles() is
        /// evaluated when the action runs, not when it is queued.
        /// </summary>
        private void UpdateDBObject_Vehicle(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, ExtendedVehicle> collectionCache, Vehicle newVehicle)
        {
            var vehicleToUpdate = Vehicle.GetVehicleAsExactType(newVehicle);
            localDb.UpdateVehicle(vehicleToUpdate, dbContext);
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        // The wrapper is built only to carry values;
                        // UpdateItemInObservableCollection copies it onto the existing list entry
                        // and never inserts it, so an unknown vehicle id changes nothing.
                        UpdateItemInObservableCollection(ExtendedVehicles, collectionCache, new ExtendedVehicle(newVehicle, null, null, HasWorkflowByVehicles()));
                        if (newVehicle.SyncState == SyncState.Delete)
                        {
                            DeleteFrom(ExtendedVehicles, newVehicle.Id);
                        }
                    }
                    , newVehicle
                )
            );
        }

        /// <summary>
        /// A rule belongs to one of two collections depending on its element type: invoice rules go
        /// to Rules and virtual-card rules to VirtualCardRules. A rule that is neither is still
        /// stored but touches no collection.
        /// </summary>
        private void UpdateDBObject_Rule(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, Rule> collectionCache, Rule newRule)
        {
            localDb.UpdateRule(newRule, dbContext);
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        if (newRule.IsInvoiceRuleElementType())
                        {
                            UpdateItemInObservableCollection(Rules, collectionCache, newRule);
                        }
                        else if (newRule.IsVirtualCardRuleElementType())
                        {
                            UpdateItemInObservableCollection(VirtualCardRules, collectionCache, newRule);
                        }
                        // The removal repeats the same type test so that a deleted rule leaves the
                        // same collection it was just updated in.
                        if (newRule.SyncState == SyncState.Delete)
                        {
                            if (newRule.IsInvoiceRuleElementType())
                            {
                                DeleteFrom(Rules, newRule.Id);
                            }
                            else if (newRule.IsVirtualCardRuleElementType())
                            {
                                DeleteFrom(VirtualCardRules, newRule.Id);
                            }
                        }
                    }
                    , newRule
                )
            );
        }

        /// <summary>
        /// Categories follow the common pattern: store now, then queue an in-place update, and a
        /// removal when the category is in Delete state.
        /// </summary>
        private void UpdateDBObject_Category(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, Category> collectionCache, Category newCategory)
        {
            localDb.UpdateCategory(newCategory, dbContext);
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        UpdateItemInObservableCollection(Categories, collectionCache, newCategory);
                        if (newCategory.SyncState == SyncState.Delete)
                        {
                            DeleteFrom(Categories, newCategory.Id);
                        }
                    }
                    , newCategory
                )
            );
        }

        /// <summary>
        /// Payment instruments follow the same pattern against PaymentInstruments, with removal for
        /// the Delete sync state.
        /// </summary>
        private void UpdateDBObject_PaymentInstrument(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, PaymentInstrument> collectionCache, PaymentInstrument newPaymentInstrument)
        {
            localDb.UpdatePaymentInstrument(newPaymentInstrument, dbContext);
            actionsToExecuteOnUI.Add(
                new Tuple<Action, object>(
                    () =>
                    {
                        UpdateItemInObservableCollection(PaymentInstruments, collectionCache, newPaymentInstrument);
                        if (newPaymentInstrument.SyncState == SyncState.Delete)
                        {
                            DeleteFrom(PaymentInstruments, newPaymentInstrument.Id);
                        }
                    }
                    , newPaymentInstrument
                )
            );
        }

        /// <summary>
        /// Stores the mission as its exact type, queues a UI refresh for every type except Advance,
        /// and on deletion also removes the mission's invoices. Advance missions are therefore
        /// written to the database but never refreshed in ExtendedMissions by this method.
        /// </summary>
        private void UpdateDBObject_Mission(Action<Action> dispatch, ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, ExtendedMission> collectionCache, Mission newMission)
        {
            var missionToUpdate = Mission.GetMissionAsExactType(newMission);
            localDb.UpdateMission(missionToUpdate, dbContext);
            if (missionToUpdate.MissionType !=  MissionType.Advance)
            {
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            // The extended mission and its tags are rebuilt from missionToUpdate
                            // when the action runs, so they reflect the converted entity rather
                            // than the raw newMission.
                            var mission = ExtendMission(missionToUpdate);
                            SetExtendedMissionTags(mission);
                            // UpdateItemInObservableCollection calls this delegate with the item
                            // already in the collection first and the freshly extended mission
                            // second. The assignments therefore copy the listed mission's invoice
                            // list, count, dates and amounts onto the new object before
                            // MemberwiseUpdateUsing copies the new object onto the listed one, so
                            // those totals come from the listed entry rather than from the rebuilt
                            // mission.
                            UpdateItemInObservableCollection(ExtendedMissions, collectionCache, mission,
                                (ExtendedMission sourceMission, ExtendedMission destinationMission) =>
                                {
                                    destinationMission.InvoiceList = sourceMission.InvoiceList;
                                    destinationMission.InvoicesCount = sourceMission.InvoicesCount;
                                    destinationMission.StartDate = sourceMission.StartDate;
                                    destinationMission.EndDate = sourceMission.EndDate;
                                    destinationMission.Value = sourceMission.Value;
                                    destinationMission.ValueInLocalCurrency = sourceMission.ValueInLocalCurrency;
                                    destinationMission.ValueToReimburse = sourceMission.ValueToReimburse;
                                    destinationMission.ValueToReimburseInLocalCurrency = sourceMission.ValueToReimburseInLocalCurrency;
                                    destinationMission.HasExternalProjectValidator = sourceMission.HasExternalProjectValidator;
                                });
                            if (missionToUpdate.SyncState == SyncState.Delete)
                            {
                                DeleteFrom(ExtendedMissions, missionToUpdate.Id);
                            }

                        }
                        , newMission
                    )
                );
            }


            // This cascade runs immediately, not in the queued action, and for Advance missions
            // too. Each invoice goes through the DeleteDBObject overload that takes only dispatch,
            // so the call passes neither this dbContext nor actionsToExecuteOnUI.
            if (missionToUpdate.SyncState == SyncState.Delete)
            {
                var invoices = localDb.GetInvoices(missionToUpdate.Id);
                foreach (var invoice in invoices)
                {
                    DeleteDBObject(invoice, dispatch);
                }
            }
        }

        /// <summary>
        /// Merges an incoming invoice with the stored copy before writing it, then queues a refresh
        /// of ExtendedInvoices, the subscription values of affected missions and the tags inside
        /// the owning extended mission. Several cases change the incoming State, and one skips the
        /// update entirely.
        /// </summary>
        private void UpdateDBObject_Invoice(ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, IReadOnlyDictionary<Guid, ExtendedInvoice> collectionCache, Invoice newInvoice)
        {
            try
            {
                // These null checks only write trace lines and do not stop the method; execution
                // continues to the next step either way.
                if (newInvoice == null)
                {
                    Logger.Trace("newInvoice is null");
                }
                var invoiceToUpdate = Invoice.GetInvoiceAsExactType(newInvoice);
                if (invoiceToUpdate == null)
                {
                    Logger.Trace("invoiceToUpdate is null");
                }
                // The stored copy is read before anything is written, so it reflects the state
                // prior to this update and drives the merge rules below.
                var oldInvoice = GetInvoice(newInvoice.Id);

                if (oldInvoice == null)
                {
                    Logger.Trace("oldInvoice is null");
                }

                // While the stored copy is still in Create sync state and its mission is found and
                // not read-only, an incoming copy whose State is None or Uploaded is dropped:
                // nothing is written and no UI action is queued. The leading true has no effect,
                // so the test is State None or State Uploaded. If GetMission returns null the ?.
                // comparison is false and the update proceeds.
                if (oldInvoice != null && oldInvoice.SyncState == SyncState.Create)
                {
                    if (GetMission(invoiceToUpdate.Mission_Id)?.IsReadOnly == false)
                    {
                        if (true && invoiceToUpdate.State == InvoiceState.None ||
                            (invoiceToUpdate.State == InvoiceState.Uploaded))
                            return;
                    }

                }

                // A locally Ready invoice is not downgraded by an incoming Uploaded state.
                // Example: stored State Ready and incoming State Uploaded, so the stored State
                // stays Ready.
                if (oldInvoice != null && oldInvoice.State == InvoiceState.Ready && invoiceToUpdate?.State == InvoiceState.Uploaded)
                {
                    invoiceToUpdate.State = oldInvoice.State;
                }

                // An incoming invoice still in Create sync state that reports Uploading is stored
                // as Uploaded, but only when a stored copy already exists.
                if (oldInvoice != null
                    && invoiceToUpdate != null
                    && invoiceToUpdate.SyncState == SyncState.Create
                    && invoiceToUpdate?.State == InvoiceState.Uploading)
                {
                    invoiceToUpdate.State = InvoiceState.Uploaded;
                }

                if (localDb == null)
                {
                    Logger.Trace("localDb is null");
                }
                if (dbContext == null)
                {
                    Logger.Trace("dbContext is null");
                }
                // The write uses invoiceToUpdate after the adjustments above, while the queued UI
                // action below builds its display values from newInvoice.
                localDb.UpdateInvoice(invoiceToUpdate, dbContext);




                // Only invoice and subscription use types reach the UI; other use types are stored
                // without any queued action.
                if (invoiceToUpdate.IsInvoiceUseType() || invoiceToUpdate.IsSubscriptionUseType())
                {
                    actionsToExecuteOnUI.Add(
                        new Tuple<Action, object>(
                            () =>
                            {
                                // For a synced read-only expense the list shows a clone of the
                                // incoming data, but with the sync state and photo version being
                                // stored and the dates of the previous copy. Without a previous
                                // copy the incoming dates are kept.
                                if (invoiceToUpdate.IsSyncedReadOnly)
                                {
                                    //don't modify real values but display the informations to the user
                                    var syncInvoice = newInvoice.Clone();
                                    syncInvoice.SyncState = invoiceToUpdate.SyncState;
                                    syncInvoice.PhotoVersion = invoiceToUpdate.PhotoVersion;
                                    if (oldInvoice != null)
                                    {
                                        syncInvoice.StartDate = oldInvoice.StartDate;
                                        syncInvoice.EndDate = oldInvoice.EndDate;
                                    }
                                    UpdateItemInObservableCollection(ExtendedInvoices, collectionCache, ExtendInvoice(syncInvoice));
                                }
                                else
                                {
                                    // For an invoice that is not synced read-only, the list entry
                                    // is refreshed directly from the incoming data.
                                    UpdateItemInObservableCollection(ExtendedInvoices, collectionCache, ExtendInvoice(newInvoice));
                                }

                                // Every mission has IsSyncInProgress recomputed from its invoices,
                                // whether or not it matched. Only matching subscription missions
                                // get their value and travel reports updated, and the value step
                                // is skipped for periodic, bounded mission types.
                                if (Missions != null)
                                {
                                    foreach (var mission in Missions)
                                    {
                                        if (IsRealSubscriptionToUpdate(mission, newInvoice))
                                        {

                                            if (!IsPeriodicAndBounded(mission.MissionType))
                                                UpdateSubscriptionMissionValue(mission, newInvoice);
                                            UpdateTravelReportsWithNewSubscriptionValue(mission);
                                        }

                                        mission.IsSyncInProgress = mission.InvoiceList.Any(c => c.IsSyncInProgress);
                                    }
                                }
                                // userInvoice is non-null only when the incoming object is an
                                // ExtendedInvoice; plain invoices therefore never update tags
                                // below.
                                var invoice = invoiceToUpdate as Invoice;
                                var userInvoice = newInvoice as ExtendedInvoice;
                                if (ExtendedMissions != null)
                                {
                                    if (invoice != null)
                                    {
                                        // Missions are compared by id with the invoice's
                                        // Mission_Id, read again for each mission in the loop.
                                        var collection = ExtendedMissions as IList<ExtendedMission>;
                                        foreach (var mission in collection)
                                        {
                                            var mission_id = invoice.Mission_Id;
                                            if (mission.Id == mission_id)
                                            {
                                                // Tags are copied only when the trip's own list
                                                // already holds this expense and the incoming one is
                                                // an extended expense; the loop stops at the
                                                // first trip whose id matches.
                                                var internalInvoice = mission.InvoiceList.FirstOrDefault(i => i.Id == invoice.Id);
                                                if (internalInvoice != null && userInvoice != null)
                                                {
                                                    // The incoming tags are indexed first, the trip's
                                                    // copy of the invoice toggles its assigned tags, the
                                                    // trip's tag policy is toggled with that copy's
                                                    // tags, the assigned tags are indexed per invoicing
                                                    // unit, and finally the policy receives the incoming
                                                    // tags.
                                                    IndexTags(userInvoice.Tags);
                                                    internalInvoice.ToggleAssignedTags(userInvoice.Tags);
                                                    mission.InternalTaggableEntityPolicy.ToggleAssignedTags(internalInvoice.Tags);
                                                    IndexAssignedTags(internalInvoice.Tags, internalInvoice.InvoicingUnit, true);
                                                    mission.InternalTaggableEntityPolicy.UpdateAssignedTags(userInvoice.Tags);
                                                }
                                                break;
                                            }
                                        }
                                    }

                                }
                            }
                            , newInvoice)
                        );
                }
            }
            catch (NullReferenceException ex)
            {
                // Only NullReferenceException is caught and reported through Device; any other
                // exception leaves the method, and whatever ran before the failing line, such as
                // the database write, is not undone.
                Device.AppCenterReportException(ex);
            }
        }

        /// <summary>
        /// If contact doesn't exist, returns null.
        /// </summary>
        public Contact GetContact(Guid id)
        {
            return localDb.GetContact(id);
        }

        /// <summary>
        /// Forwards the id list to localDb and returns its list as is.
        /// </summary>
        public List<Contact> GetContacts(IEnumerable<Guid> ids)
        {
            return localDb.GetContacts(ids);
        }

        /// <summary>
        /// The credit check is answered by localDb for the given invoice id; nothing is cached
        /// here.
        /// </summary>
        public bool IsInvoiceHasCredit(Guid invoiceId)
        {
            return localDb.IsInvoiceHasCredit(invoiceId);
        }

        /// <summary>
        /// Reads the project from localDb; nothing is looked up in the Projects collection.
        /// </summary>
        public Project GetProject(Guid id)
        {
            return localDb.GetProject(id);
        }

        /// <summary>
        /// Deletes one entity from the local database in the given context and queues its removal
        /// from the matching collection. Each as-cast yields null unless obj is of that type, and
        /// the else-if chain takes the first match in the order written. isDbDirty is set before
        /// the type is checked, so it stays true even when an unknown type raises the
        /// ArgumentException at the end. The uiContext argument is not read by any branch.
        /// </summary>
        public void DeleteDBObject<T>(T obj, Action<Action> dispatch, ILocalDbContext context, List<Tuple<Action, object>> actionsToExecuteOnUI, Object uiContext = null)
            where T : class
        {
            isDbDirty = true;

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
            var contact = obj as Contact;
            var customField = obj as CustomField;
            var customFieldValue = obj as CustomFieldValue;
            var tag = obj as Tag;
            var tagAssignment = obj as TagAssignment;
            var transaction = obj as Transaction;
            var invoiceTransaction = obj as InvoiceTransaction;
            var absence = obj as Absence;
            var contactCompany = obj as ContactCompany;

            if (invoice != null)
            {
                // The invoice is converted to its exact type for the delete and for the queued
                // removal, while the type test inside the action uses the original object.
                var invoiceToDelete = Invoice.GetInvoiceAsExactType(invoice);
                localDb.DeleteInvoice(invoiceToDelete, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {

                            if (invoice.IsInvoiceUseType() || invoice.IsSubscriptionUseType())
                            {
                                if (ExtendedInvoices != null)
                                {
                                    // Removal goes through DeleteInvoiceInViewModel so the invoice
                                    // also leaves its extended mission, not only the flat list.
                                    DeleteInvoiceInViewModel(ExtendInvoice(invoiceToDelete));
                                }
                                if (Missions != null)
                                {
                                    foreach (var m in Missions)
                                    {
                                        // Only missions whose invoice list still contains this id
                                        // get IsSyncInProgress recomputed; other missions keep
                                        // their current flag.
                                        if (m.InvoiceList.Any(i => i.Id == invoiceToDelete.Id))
                                        {
                                            m.IsSyncInProgress = m.InvoiceList.Any(c => c.IsSyncInProgress);
                                        }
                                    }
                                }
                            }
                        }
                        , invoice)
                );
            }
            else if (mission != null)
            {
                var missionToDelete = Mission.GetMissionAsExactType(mission);
                localDb.DeleteMission(missionToDelete, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            // The mission's removal is queued before its invoices are deleted, but
                            // the invoice deletions below run at once rather than in the queued
                            // action.
                            DeleteFrom(ExtendedMissions, missionToDelete.Id);
                        }
                    , mission)
                );
                // Invoices are read from localDb after the mission delete and removed through the
                // overload taking only dispatch, so they do not share this context or action list.
                var invoices = localDb.GetInvoices(missionToDelete.Id);
                foreach (var i in invoices)
                    DeleteDBObject(i, dispatch);
            }

            else if (paymentInstrument != null)
            {
                localDb.DeletePaymentInstrument(paymentInstrument, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(PaymentInstruments, paymentInstrument.Id);
                        }
                    , paymentInstrument)
                );
            }
            else if (category != null)
            {
                localDb.DeleteCategory(category, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(Categories, category.Id);
                        }
                    , category)

                );
            }
            else if (rule != null)
            {
                localDb.DeleteRule(rule, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            // A rule is removed from Rules or VirtualCardRules by element type; a
                            // rule of neither type is deleted from the database but from no
                            // collection.
                            if (rule.IsInvoiceRuleElementType())
                            {
                                DeleteFrom(Rules, rule.Id);
                            }
                            else if (rule.IsVirtualCardRuleElementType())
                            {
                                DeleteFrom(VirtualCardRules, rule.Id);
                            }
                        }
                    , rule)
                );
            }
            else if (vehicle != null)
            {
                // The exact vehicle type is used for the database delete; the collection removal
                // uses the id, which is the same for both objects.
                var vehicleToDelete = Vehicle.GetVehicleAsExactType(vehicle);
                localDb.DeleteVehicle(vehicleToDelete, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(ExtendedVehicles, vehicle.Id);
                        }
                    , vehicle)
                );
            }
            else if (project != null)
            {
                localDb.DeleteProject(project, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(Projects, project.Id);
                        }
                    , project)
                );
            }
            else if (userProject != null)
            {
                localDb.DeleteUserProject(userProject, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(UserProjects, userProject.Id);
                        }
                    , userProject)
                );
            }
            else if (contact != null)
            {
                localDb.DeleteContact(contact, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(Contacts, contact.Id);
                        }
                    , contact)
                );
            }
            else if (customField != null)
            {
                // Custom fields, field values, tags, vehicle assignments, virtual cards and tag
                // assignments each map to one localDb delete and one DeleteFrom on their own
                // collection.
                localDb.DeleteCustomField(customField, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () => DeleteFrom(CustomFields, customField.Id)
                    , customField)
                );
            }
            else if (customFieldValue != null)
            {
                localDb.DeleteCustomFieldValue(customFieldValue, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () => DeleteFrom(CustomFieldValues, customFieldValue.Id)
                    , customFieldValue)
                );
            }
            else if (tag != null)
            {
                localDb.DeleteTag(tag, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(Tags, tag.Id);
                        }
                    , tag)
                );
            }

            else if (vehicleAssignment != null)
            {
                localDb.DeleteVehicleAssignment(vehicleAssignment, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(VehicleAssignments, vehicleAssignment.Id);
                        }
                    , vehicleAssignment)
                );
            }

            else if (virtualCard != null)
            {
                localDb.DeleteVirtualCard(virtualCard, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () =>
                        {
                            DeleteFrom(VirtualCards, virtualCard.Id);
                        }
                    , virtualCard)
                );
            }

            else if (tagAssignment != null)
            {
                localDb.DeleteTagAssignment(tagAssignment, context);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () => DeleteFrom(AssignedTags, tagAssignment.Id)
                    , tagAssignment)
                );
            }

            else if (transaction != null)
            {
                // Transactions, invoice transactions, absences and contact companies are deleted
                // with calls that take no context argument, unlike the branches above.
                localDb.DeleteTransaction(transaction);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () => DeleteFrom(Transactions, transaction.Id)
                    , transaction)
                );
            }

            else if (invoiceTransaction != null)
            {
                localDb.DeleteInvoiceTransaction(invoiceTransaction);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () => DeleteFrom(InvoiceTransactions, invoiceTransaction.Id)
                    , invoiceTransaction)
                );
            }

            else if (absence != null)
            {
                localDb.DeleteAbsence(absence);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () => DeleteFrom(Absences, absence.Id)
                    , absence)
                );
            }

            else if (contactCompany != null)
            {
                localDb.DeleteContactCompany(contactCompany);
                actionsToExecuteOnUI.Add(
                    new Tuple<Action, object>(
                        () => DeleteFrom(ContactCompanies, contactCompany.Id)
                    , contactCompany)
                );
            }
            else
                throw new ArgumentException(obj.GetType() + " is unknown");

        }

        /// <summary>
        /// Removes the invoice from the flat ExtendedInvoices list first, then from the extended
        /// mission referenced by the invoice's own Mission property.
        /// </summary>
        private void DeleteInvoiceInViewModel(ExtendedInvoice extendedInvoice)
        {
            DeleteFrom(ExtendedInvoices, extendedInvoice.Id);
            ExtendedMission.RemoveInvoiceFromExtendedMission(extendedInvoice, extendedInvoice.Mission);
        }

        /// <summary>
        /// Moves the given invoices to a mission and reports how many moved. Each invoice not yet
        /// in the mission gets the new Mission_Id, the None sync state and an UpdateDBObject call;
        /// invoices already there are skipped and not counted. The usage event is recorded before
        /// any invoice is changed.
        /// </summary>
        public void AddInvoicesToMission(Action<Action> dispatch, IEnumerable<Invoice> invoiceList, Mission mission, Object activity = null, bool unassignInvoices = false)
        {
            Device.AppCenterTrackEvent($"AddInvoicesToMission:  Invoices assigned to Mission { mission.Id.ToString()}", null);
            int invoiceAssociatedCount = 0;
            // ToList takes a snapshot, so the loop is not affected if UpdateDBObject changes the
            // source collection, for example a mission's own invoice list.
            foreach (var invoice in invoiceList.ToList())
            {
                if (invoice.Mission_Id != mission.Id)
                {
                    invoiceAssociatedCount++;
                    invoice.Mission_Id = mission.Id;
                    invoice.SyncState = SyncState.None;
                    UpdateDBObject(invoice, dispatch);
                }
            }
            // Example: five invoices of which two already belong to the mission give a count of 3
            // and the plural text with 3; a count of 1 or 0 uses the singular text.
            string toastMessage = invoiceAssociatedCount > 1 ? Localization.GetLocalizedString("mission.form.addInvoice.plural", invoiceAssociatedCount) : Localization.GetLocalizedString("mission.form.addInvoice.singular");
            // Callers that move invoices as part of another operation pass unassignInvoices true
            // to suppress this toast.
            if (!unassignInvoices)
            {
                var toast = new ToastMessage(string.Empty, toastMessage, ToastState.Success);
                Device.ShowToast(toast, activity);
            }
        }


        /// <summary>
        /// Marks each item for deletion, stores it and then syncs. Being async void, the caller
        /// cannot await it or catch its exceptions. Online with a null list nothing happens;
        /// offline an alert is shown and no item is touched.
        /// </summary>
        public async void DeleteItems(Action<Action> dispatch, List<ABindableWithSyncStateAndReadOnly> items, Object activity = null)
        {
            if (items != null && IsOnline())
            {
                foreach (var item in items)
                {
                    // Items are only marked with the Delete sync state here; the actual removal
                    // follows in the update and the Sync call below.
                    item.SyncState = SyncState.Delete;
                    UpdateDBObject(item, dispatch);
                }
                //on recupére un element pour identifier si il s'agit d'une facture ou pas
                if (items.FirstOrDefault() is Invoice)
                {
                    //on détecte si c'est une facture unique ou bien une facture multiple
                    string message = items.Count > 1 ? Localization.GetLocalizedString("invoice.delete.notification.plural", items.Count) : Localization.GetLocalizedString("invoice.delete.notification");
                    // Example: three invoices give the plural text with the count 3; one invoice
                    // gives the singular text. Lists whose first item is not an Invoice get no
                    // toast.
                    Device.QueueToast(message, string.Empty, ToastState.Info, activity);
                }

                await Sync(dispatch, activity, false, null, true);
            }
            else if (!IsOnline())
            {
                UserDialogs.Instance.Alert(Localization.GetLocalizedString("exception.form.internetError"));
            }
        }


        /// <summary>
        /// Asks the web service to dissociate an invoice, with the source chosen from the device
        /// platform: Android on Android and iOS on every other platform. Any exception, including
        /// one from a non-Invoice item or from Sync, ends in the catch with an unknown-error toast.
        /// </summary>
        public async Task DissociateItem(Action<Action> dispatch, ABindableWithSyncStateAndReadOnly item, Object activity = null)
        {
            try
            {
                Invoice invoice = item as Invoice;
                DissociationOperationInput disassociationOperationInput;
                if (Device.Platform == DevicePlatform.Android)
                {
                    disassociationOperationInput = new DissociationOperationInput(invoice.Id, InvoiceSource.Android);
                }
                else
                {
                    disassociationOperationInput = new DissociationOperationInput(invoice.Id, InvoiceSource.iOS);
                }

                // A null response queues no toast at all, but Sync below still runs.
                BaseResponse resultTask = await Service.DissociateInvoice(User.UserToken, disassociationOperationInput);
                if (resultTask != null)
                {
                    var message = "";
                    var state = ToastState.Error;
                    if (resultTask.IsSuccess)
                    {
                        // On success the photo version is incremented and HasPhoto cleared before
                        // storing, so the stored invoice no longer claims a photo.
                        invoice.PhotoVersion++;
                        invoice.HasPhoto = false;
                        UpdateDBObject(invoice, dispatch);
                        message = Localization.GetLocalizedString("invoice.dissociate.successNotification");
                        state = ToastState.Info;
                    }
                    else
                    {
                        // On failure the server's own user message is shown with the Error state
                        // set above.
                        message = resultTask.UserMessage;
                    }

                    Device.QueueToast(message, string.Empty, state, activity);
                }
                await Sync(dispatch, activity, false);
            }
            catch (Exception ex)
            {
                ReportBrateraExceptionAsErrorIfNeeded(ex);
                var errorMessage = Localization.GetLocalizedString("exception.client.unknownError");
                Device.QueueToast(errorMessage, string.Empty, ToastState.Error, activity);
            }
        }



        /// <summary>
        /// Deletes one item after checks, then syncs; it is async void, so callers cannot await it.
        /// Vehicles are disabled through DisableVehicle instead, with no toast and no Sync here.
        /// Offline, an error toast is shown and nothing changes.
        /// </summary>
        public async void DeleteItem(Action<Action> dispatch, ABindableWithSyncStateAndReadOnly item, Object activity = null)
        {
            if (IsOnline())
            {
                if (item is Vehicle)
                {
                    DisableVehicle(dispatch, (object)item as Vehicle);
                }
                else
                {
                    {
                        Invoice invoice = item as Invoice;
                        if (invoice != null)
                        {
                            List<Invoice> invoiceToCheck = new List<Invoice>() { invoice };
                            // An invoice with transactions is blocked when
                            // CannotDeleteInvoicesWithTransactions is true or its sync state is
                            // anything but Create. Example: an invoice with transactions in None
                            // state is refused even if the first check is false.
                            if (DoesInvoicesHasTranscations(invoiceToCheck) && (CannotDeleteInvoicesWithTransactions(invoiceToCheck) || invoice.SyncState  != SyncState.Create))
                            {
                                Device.QueueToast(Localization.GetLocalizedString("invoice.transaction.delete"), string.Empty, ToastState.Error, activity);
                                return;
                            }
                        }
                        Mission mission = item as Mission;
                        // A mission is refused when any of its extended mission's invoices cannot
                        // be deleted because of transactions; this reads mission.ExtendedMission
                        // without a null check.
                        if (mission != null && CannotDeleteInvoicesWithTransactions(mission.ExtendedMission.InvoiceList))
                        {
                            Device.QueueToast(Localization.GetLocalizedString("invoice.transaction.delete"), string.Empty, ToastState.Error, activity);
                            return;
                        }
                    }
                    if (item is Invoice invoiceToDel)
                    {
                        // For an invoice, DeleteInvoiceTransactionsIfNeeded runs before the
                        // invoice is marked Delete.
                        DeleteInvoiceTransactionsIfNeeded(dispatch, invoiceToDel.Id);
                    }
                    // The item is marked Delete and stored; the UpdateDBObject_ methods above
                    // react to that state when refreshing the collections.
                    item.SyncState = SyncState.Delete;
                    UpdateDBObject(item, dispatch);
                    if (item is Mission)
                    {
                        Device.QueueToast(Localization.GetLocalizedString("mission.delete.notification"), string.Empty, ToastState.Info, activity);
                    }
                    else if (item is Invoice)
                    {
                        Device.QueueToast(Localization.GetLocalizedString("invoice.delete.notification"), string.Empty, ToastState.Info, activity);
                    }

                    await Sync(dispatch, activity, false);
                }
            }
            else
            {
                var toast = new ToastMessage(string.Empty, Localization.GetLocalizedString("exception.form.internetError"), ToastState.Error);
                Device.ShowToast(toast, activity);
            }
        }

        /// <summary>
        /// Moves the mission's invoices to the Default-type mission with the toast suppressed, then
        /// deletes the mission through DeleteItem. DeleteItem is async void, so this method returns
        /// before that deletion and its Sync finish.
        /// </summary>
        public void UnassignAndDeleteInvoicesFromMission(Action<Action> dispatch, Mission mission, Object activity = null)
        {
            if (mission != null && mission.ExtendedMission != null)
            {
                var defaultMission = ExtendedMissions.FirstOrDefault(m => m.MissionType == MissionType.Default);
                var invoices = mission.ExtendedMission.InvoiceList;
                AddInvoicesToMission(dispatch, invoices, defaultMission, activity, true);
                DeleteItem(dispatch, mission, activity);
            }
        }

        /// <summary>
        /// Finds the list entry with the same id and copies the incoming values onto it, returning
        /// true; a missing id returns false and nothing is added. With a cache, only the cache is
        /// searched; a cache miss returns false without scanning the list. Without a cache, the
        /// list is scanned and the first match is updated.
        /// </summary>
        public bool UpdateItemInObservableCollection<T>(
            IList<T> collection,
            IReadOnlyDictionary<Guid, T> collectionCache,
            T itemToUpdate,
            Action<T, T> optionalUpdateOperation = null)  where T : ABindableWithSyncState
        {
            // Update object
            if (collectionCache != null)
            {
                if (collectionCache.TryGetValue(itemToUpdate.Id, out var itemToUpdateInCollection))
                {
                    // The optional delegate receives the listed entry first and the incoming item
                    // second, and it runs before the member-wise copy.
                    optionalUpdateOperation?.Invoke(itemToUpdateInCollection, itemToUpdate);
                    itemToUpdateInCollection.MemberwiseUpdateUsing(itemToUpdate);

                    return true;
                }
            }
            else
            {
                for (int i = 0; i < collection.Count; ++i)
                {
                    if (collection[i].Id == itemToUpdate.Id)
                    {
                        optionalUpdateOperation?.Invoke(collection[i], itemToUpdate);
                        collection[i].MemberwiseUpdateUsing(itemToUpdate);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes only the first entry with the id and reports whether one was found; later
        /// entries with the same id stay.
        /// </summary>
        public bool DeleteFrom<T>(IList<T> collection, Guid id) where T : ABindableWithSyncState
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].Id == id)
                {
                    collection.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null id returns null without touching the collection; otherwise the first entry with
        /// that id is returned, or null if none matches.
        /// </summary>
        public T GetItemFrom<T>(IEnumerable<T> collection, Guid? id) where T : ABindableWithSyncState
        {
            if (id == null)
            {
                return null;
            }
            else
            {
                return collection.FirstOrDefault(i => i.Id == id);
            }
        }

        /// <summary>
        /// When the candidate already has the wanted id it is returned without scanning. Example:
        /// candidate with id X and id X returns the candidate; id Y falls back to the scan.
        /// </summary>
        public T GetItemFrom<T>(IEnumerable<T> collection, Guid? id, T candidateItem) where T : ABindableWithSyncState
        {
            if (id == null)
            {
                return null;
            }
            else if (candidateItem?.Id == id)
            {
                return candidateItem;
            }
            else
            {
                return GetItemFrom(collection, id);
            }
        }

        /// <summary>
        /// Assigns one sync state to every item and stores each through UpdateDBObject; a null or
        /// empty sequence does nothing.
        /// </summary>
        void BatchUpdateSyncState(Action<Action> dispatch, IEnumerable<ABindableWithSyncState> items, SyncState syncState)
        {
            if (!items.IsNullOrEmpty())
            {
                foreach (var item in items)
                {
                    item.SyncState = syncState;
                    UpdateDBObject(item, dispatch);
                }
            }
        }

        /// <summary>
        /// Opens the named file from the ExportFormat location for reading through localDb.
        /// </summary>
        public async Task<Stream> GetExportedFile(string fileName)
        {
            return await localDb.GetLocalFile("ExportFormat", fileName, FileAccess.Read);
        }

        /// <summary>
        /// Opens the named file for reading from a downloads folder under the device's files
        /// directory, located through Device.GetFilesDirectoryPath.
        /// </summary>
        public async Task<Stream> GetAttachedFile(string fileName)
        {
            return await localDb.GetLocalFile(Device.GetFilesDirectoryPath("BrateraDownloads"), fileName, FileAccess.Read);
        }

    }
}
