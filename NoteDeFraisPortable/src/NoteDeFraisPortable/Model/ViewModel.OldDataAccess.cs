/*
 * Removes and refreshes entities held by the view model. Each delete method drops the entity from
 * its in-memory collection by Id. Depending on the type, it also clears links in the local
 * database, sends the deletion to the server, and rescores affected invoices or recomputes mission
 * totals. DeleteFromDB chooses the collection from the runtime type and takes the projects or
 * tag-assignment lock where that collection is shared. The Assigned...Count methods count
 * distinct, non-removed invoices or rules that still point at a category or payment instrument.
 */
using Bratera.Common.Taxes;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using Bratera.Service.Common.Abstractions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using NoteDeFraisPortable.Mobile.Utils;
using Bratera.Foundations.ExchangeRates;
using PhoneNumbers;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Replaces by Id. The first item with the same Id is removed and the given instrument is
        /// appended, so it moves to the end of the list. With no match it is simply added. A null
        /// collection leaves everything unchanged. Later duplicates with the same Id stay in place.
        /// </summary>
        private void UpdatePaymentInstrument(ref IList<PaymentInstrument> targetCollection, PaymentInstrument paymentInstrument)
        {
            PaymentInstrument paymentInstrumentToEdit = targetCollection?.FirstOrDefault(m => m.Id == paymentInstrument.Id);

            if (paymentInstrumentToEdit != null)
            {
                targetCollection?.Remove(paymentInstrumentToEdit);
            }

            targetCollection?.Add(paymentInstrument);
        }

        /// <summary>
        /// For each extended mission holding at least one of these invoices (matched by
        /// Mission_Id), the matching invoices in its InvoiceList are found by Id rather than by
        /// reference. Their vehicle link and location are cleared.
        /// </summary>
        private void UpdateWorkedMissionsOnVehicleInvoices(List<ExtendedInvoice> invoicesInMission)
        {
            var missions = ExtendedMissions.Where(mission => invoicesInMission.Any(i => i.Mission_Id == mission.Id))?.ToList();
            foreach (var mission in missions)
            {
                mission.InvoiceList.Where(i => invoicesInMission.Any(invm => invm.Id == i.Id))
                                    .ForEach(i =>
                                    {
                                        i.Vehicle_Id = null;
                                        i.Vehicle = null;
                                        i.Location = null;
                                    });
                // RecomputeAll runs once per mission, after all its invoices were cleared, so the
                // totals are computed from the cleared values.
                mission.RecomputeAll();
            }
        }

        /// <summary>
        /// Runs entirely under _categoriesLock. Example: existing A (Id 1, tracking T) and B (Id 2,
        /// tracking T), and inserting C (Id 3, tracking T, name "x"). A and B are removed and C is
        /// appended. A category with an empty name skips the tracking-id cleanup, so only an entry
        /// with the same Id is replaced.
        /// </summary>
        public void UpdateViewForCategoryInserted(Category category)
        {
            lock (_categoriesLock)
            {
                // The tracking-id cleanup is checked against the incoming name before any
                // "_treated" rename happens below.
                if (!string.IsNullOrEmpty(category.Name))
                {
                    var categoriesWithSameTrackingId = Categories.Where(c => c.TrackingId == category.TrackingId).ToList();
                    foreach (var categoryToRemove in categoriesWithSameTrackingId)
                    {
                        Categories.Remove(categoryToRemove);
                    }
                }

                // A name containing "_treated" is replaced by the treated keyword; a null name
                // is left as is.
                if (category.Name != null && category.Name.IndexOf("_treated") != -1)
                {
                    category.Name = Category.TreatedKeyword;
                }

                var existingCategories = from c in Categories
                                             where c.Id == category.Id
                                             select c;

                // Only the first category with the same Id is removed; further duplicates remain
                // in the list.
                Category cat = existingCategories.FirstOrDefault();

                if (cat != null)
                {
                    Categories.Remove(cat);
                }
                Categories.Add(category);
            }
        }

        /// <summary>
        /// Removes the invoice from Invoices only. Travel cities stored for it in the local
        /// database get their Invoice_Id cleared and are saved one by one.
        /// </summary>
        public void DeleteInvoiceFromDB(Invoice invoiceToDelete)
        {
            bool shouldRefreshExtInvoices = false;

            DeleteFrom(this.Invoices, invoiceToDelete.Id); 

            // Set Invoice_Id to null.
            var existingTravelCities = LocalDB.GetTravelCities(invoiceToDelete);
            foreach (var travelCity in existingTravelCities)
            {
                shouldRefreshExtInvoices = true;
                travelCity.Invoice_Id = null;
                UpdateDBObject(travelCity);
            }

            // ExtendedInvoices is rebuilt from the full database invoice list only when at least
            // one travel city was changed. Otherwise the extended list is left as is.
            if (shouldRefreshExtInvoices)
            {
                var retooledInvoices = LocalDB.GetInvoicesList();

                ExtendedInvoices = ConvertToExtendedInvoices(retooledInvoices);
            }
        }

        /// <summary>
        /// The lookup and the removal from ExtendedInvoices and from the mission's list happen
        /// while the ExtendedMissions lock is held. An Id with no extended invoice does nothing.
        /// </summary>
        public void DeleteInvoiceInViewModel(Invoice invoiceToDelete)
        {
            lock (ExtendedMissions)
            {
                ExtendedInvoice extInvoice = GetExtendedInvoice(invoiceToDelete.Id);
                if (extInvoice != null)
                {
                    DeleteInvoiceInViewModel(extInvoice);
                }
            }
        }

        /// <summary>
        /// Nothing happens when ExtendedInvoices is null, even for an invoice inside a mission.
        /// Otherwise the invoice leaves ExtendedInvoices and, if it has a mission, that mission's
        /// InvoiceList, and the mission totals are recomputed.
        /// </summary>
        public void DeleteInvoiceInViewModel(ExtendedInvoice invoice)
        {
            if (ExtendedInvoices != null)
            {
                DeleteFrom(ExtendedInvoices, invoice.Id);

                ExtendedMission mission = invoice.Mission;
                // DeleteFrom returns at once for a null list, so an invoice without a mission
                // passes through here and the recompute below is skipped.
                DeleteFrom(mission?.InvoiceList, invoice.Id);
                mission?.RecomputeAll();
            }
        }

        /// <summary>
        /// The order is: view collection, then local database, then server delete. This removes
        /// from ExtendedMissions only, not from Missions.
        /// </summary>
        public void DeleteMissionFromDB(Mission missionToDelete)
        {
            DeleteFrom(ExtendedMissions, missionToDelete.Id);

            // delete the mission
            LocalDB.DeleteMission(missionToDelete);

            // delete in server.
            OperationResult deleteOperation = DeleteObjectInServices(serviceHelper, LocalDB, missionToDelete);

            // A mission whose sync state is still not Nothing after the server delete is queued
            // for upload, using the shared ForceConnectionUp setting.
            if (missionToDelete.SyncState != Bratera.Service.Common.SyncState.Nothing)
            {
                SynchroSending.UploadObjects(serviceHelper, LocalDB, missionToDelete, ForceConnectionUp);
            }
        }

        /// <summary>
        /// Unlike missions, the server delete and the follow-up upload always force the connection
        /// up here.
        /// </summary>
        public void DeleteVehicleFromDB(ExtendedVehicle vehicleToDelete)
        {
            DeleteFromDB(vehicleToDelete);

            DeleteFrom(ExtendedVehicles, vehicleToDelete.Id);

            // delete in server hence forceConnectionUp=true.
            OperationResult deleteOperation = DeleteObjectInServices(serviceHelper, LocalDB, vehicleToDelete, true);

            if (vehicleToDelete.SyncState != Bratera.Service.Common.SyncState.Nothing)
            {
                SynchroSending.UploadObjects(serviceHelper, LocalDB, vehicleToDelete, true);
            }
        }

        /// <summary>
        /// Delegates to DeleteFromDB, which picks the collection from the card's runtime type. No
        /// local database or server call is made.
        /// </summary>
        public void DeleteVirtualCardFromDB(ExtendedVirtualCard virtualCardToDelete)
        {
            DeleteFromDB(virtualCardToDelete);
        }

        /// <summary>
        /// The category row itself is written with UpdateObject rather than deleted. Each of its
        /// cap dependencies is deleted from the local database.
        /// </summary>
        public void DeleteCategoryFromDB(Category category)
        {
            this.LocalDB.UpdateObject(category);
            category.CapDependencies.ForEach(cr => LocalDB.DeleteObject(cr));

            // When TagAssignments is null, no assignment is touched and UpdateInvoices is skipped.
            if (TagAssignments != null)
            {
                lock (_syncTagAssignmentsLock)
                {
                    // DeleteInvoiceTag is called with false, so invoices are not rescored per
                    // assignment; one UpdateInvoices call follows instead.
                    TagAssignments.Where(a => a.TrackedId.Equals(category.Id))
                                  .ForEach(a => DeleteInvoiceTag(a, false));
                }

                // The set holds the category Id. UpdateInvoices compares it with invoice, extended
                // invoice and mission Ids.
                UpdateInvoices(new HashSet<Guid?> { category.Id }); 
            }
        }

        /// <summary>
        /// The tag always leaves Tags. The server call, and with it forceConnectionUp, is used only
        /// when deleteServer is true.
        /// </summary>
        public void DeleteTagFromDB(Tag tag, bool forceConnectionUp, bool deleteServer = false)
        {
            DeleteFromDB(tag);

            // Let's assume that we would like to synchronize with the server.
            if (deleteServer)
            {
                OperationResult deleteResult = DeleteObjectInServices(serviceHelper, LocalDB, tag, forceConnectionUp);
            }
        }

        /// <summary>
        /// Every assignment with the same tracked object, tag and extra-field flag is removed, not
        /// only this one.
        /// </summary>
        public void DeleteTagAssignmentFromDB(TagAssignment tagAssignment)
        {
            lock (_syncTagAssignmentsLock)
            {
                DeleteInvoiceTag(tagAssignment, false);
            }

            var invoice = Invoices.FirstOrDefault(i => i.Id == tagAssignment.TrackedId);
            // Returns early when the tracked object is not in Invoices. In that case
            // ExtendedInvoices is not rescored either.
            if (invoice == null) return;
            RecomputeInvoiceScore(invoice);

            var expInvoice = ExtendedInvoices.FirstOrDefault(ei => ei.Id == tagAssignment.TrackedId);
            if (expInvoice != null)
            {
                expInvoice.ComputeScore(this);
            }
        }

        /// <summary>
        /// Removes the transaction from Transactions.
        /// </summary>
        public void DeleteTransactionFromDB(Transaction TransactionToDelete, bool updateInvoice = false)
        {
            DeleteFromDB(TransactionToDelete);
            if (updateInvoice)
            {
                //it is required to update invoices IsJustified when a Transaction was deleted
                Invoice invoice = Invoices.FirstOrDefault(inv => inv.Transaction_Id != Guid.Empty && inv.Transaction_Id == TransactionToDelete.Id);
                if (invoice != null)
                {
                    invoice.IsJustified = false;
                    // The invoice loses both its justification and its link, and is saved before
                    // its extended copy is changed in place.
                    invoice.Transaction_Id = null;
                    List<Invoice> invoiceToUpdate = new List<Invoice> { invoice };
                    UpdateDBInvoices(invoiceToUpdate);
                    var convertedInvoice = ExtendedInvoices.FirstOrDefault(i => i.Id == invoice.Id);
                    if (convertedInvoice != null)
                    {
                        convertedInvoice.IsJustified = false;
                        convertedInvoice.Transaction_Id = null;
                    }
                }

                //it is required to update Absence when a Transaction was deleted
                Absence absence = Absences.FirstOrDefault(inv => inv.Transaction_Id != Guid.Empty && inv.Transaction_Id == TransactionToDelete.Id);
                if (absence != null)
                {
                    // The absence only loses IsJustified; its Transaction_Id is kept.
                    absence.IsJustified = false;
                    List<Absence> absenceToUpdate = new List<Absence> { absence };
                    UpdateDBAbsences(absenceToUpdate);
                }
                // The extended absences are rebuilt even when no absence matched the transaction.
                List<ExtendedAbsence> extAbsences = ConvertToExtendedAbsencesFrom(Absences, Transactions);
                SetExtendedAbsences(extAbsences);
            }
        }

        /// <summary>
        /// The item is removed from the caller's list first. DeleteTransactionFromDB then removes
        /// it by Id from Transactions, which finds nothing when list is Transactions itself. An
        /// unknown Id does nothing.
        /// </summary>
        public void DeleteTransaction(IList<Transaction> list, Guid transactionId, bool updateInvoice = false)
        {
            var transactionToDelete = list.FirstOrDefault(assign => assign.Id == transactionId);

            if (transactionToDelete != null)
            {
                list.Remove(transactionToDelete); 
                DeleteTransactionFromDB(transactionToDelete, updateInvoice);
            }
        }

        /// <summary>
        /// Both callers here already hold _syncTagAssignmentsLock. Matching uses TrackedId, Tags_Id
        /// and IsExtraField rather than Id.
        /// </summary>
        private void DeleteInvoiceTag(TagAssignment tagAssignment, bool updateInvoices)
        {
            if (TagAssignments != null)
            {
                // FindAll returns a new list, so removing entries from TagAssignments below does
                // not disturb this set.
                var tagAssignmentsToDelete = TagAssignments.FindAll(ta => ta.TrackedId.Equals(tagAssignment.TrackedId)
                                                                          && ta.Tags_Id.Equals(tagAssignment.Tags_Id)
                                                                          && ta.IsExtraField == tagAssignment.IsExtraField);

                if (tagAssignmentsToDelete != null && tagAssignmentsToDelete.Count > 0) 
                {
                    // Items leave the view list before they are deleted from the local database.
                    UpdateViewForTagAssignmentDeleted(tagAssignmentsToDelete);

                    tagAssignmentsToDelete.ForEach(item => LocalDB.DeleteObject(item));

                    if (updateInvoices)
                    {
                        UpdateInvoices(new HashSet<Guid?>() { tagAssignment.TrackedId });
                    }
                };
            }
        }

        /// <summary>
        /// Each Id in trackedIds is compared with invoice, extended invoice and mission Ids.
        /// Matching invoices are rescored, matching extended invoices recompute their score, and
        /// matching missions are refreshed through UpdateViewForMissionModified. Null collections
        /// are skipped.
        /// </summary>
        public void UpdateInvoices(HashSet<Guid?> trackedIds)
        {
            if (Invoices != null)
            {
                Invoices.Where(inv => trackedIds.Contains(inv.Id)).ForEach(inv => RecomputeInvoiceScore(inv));
            }

            if (ExtendedInvoices != null)
            {
                ExtendedInvoices.Where(inv => trackedIds.Contains(inv.Id)).ForEach(inv => inv.ComputeScore(this));
            }

            ExtendedMissions?.Where(ext => trackedIds.Contains(ext.Id)).ForEach(ext => UpdateViewForMissionModified(ext.Mission));
        }

        public void DeleteVirtualCardRuleFromDB(VirtualCardRule virtualCardRuleToDelete)
        {
            DeleteFromDB(virtualCardRuleToDelete);
        }

        public void DeleteInvoiceRuleFromDB(Rule report)
        {
            DeleteFromDB(report);
        }

        /// <summary>
        /// Invoice rules map to FavoriteCategoryId and virtual-card rules to FavoriteVirtualCardId.
        /// Any other kind gives null. The invoice check is tried first.
        /// </summary>
        private List<Guid> FindMyFavorite(IRule rule)
        {
            return rule.IsInvoiceRuleElementType() ? FavoriteCategoryId :
                rule.IsVirtualCardRuleElementType() ? FavoriteVirtualCardId :
                default(List<Guid>);
        }

        /// <summary>
        /// Each call takes _syncTagAssignmentsLock on its own. C# monitors are reentrant, so a
        /// caller already holding that lock is not blocked.
        /// </summary>
        public void UpdateViewForTagAssignmentDeleted(List<TagAssignment> tagAssignmentsToDelete)
        {
            foreach (var item in tagAssignmentsToDelete)
            {
                TagAssignmentDeletedInView(item);
            }
        }

        /// <summary>
        /// Works on in-memory collections only and removes the item by Id. The first case matching
        /// the runtime type wins, and unlisted types are ignored. Some collections are null-checked
        /// here; the rest rely on DeleteFrom returning on a null list.
        /// </summary>
        private void DeleteFromDB<T>(T entity) where T : class
        {
            switch (entity)
            {
                case PaymentInstrument paymentInstrument:
                    DeleteFrom(PaymentInstruments, paymentInstrument.Id);
                    break;

                case Category category:
                    DeleteFrom(Categories, category.Id);
                    break;

                case Rule rule:
                    // A rule of neither kind stays where it is.
                    if (rule.IsInvoiceRuleElementType())
                    {
                        DeleteFrom(InvoiceRules, rule.Id);
                    }
                    else if (rule.IsVirtualCardRuleElementType())
                    {
                        DeleteFrom(VirtualCardRules, rule.Id);
                    }
                    break;

                case Vehicle vehicle:
                    DeleteFrom(ExtendedVehicles, vehicle.Id);
                    break;

                case Project project:
                    lock (_projectsLock)
                    {
                        DeleteFrom(Projects, project.Id);
                    }
                    break;

                case UserProject userProject:
                    DeleteFrom(UserProjects, userProject.Id);
                    break;

                case Contact contact:
                    if (Contacts != null) DeleteFrom(Contacts, contact.Id);
                    break;

                case CustomField customField:
                    if (CustomFields != null) DeleteFrom(CustomFields, customField.Id);
                    break;

                case CustomFieldValue customFieldValue:
                    if (CustomFieldsValues != null) DeleteFrom(CustomFieldsValues, customFieldValue.Id);
                    break;

                case Tag tag:
                    if (Tags != null) DeleteFrom(Tags, tag.Id);
                    break;

                case VehicleAssignment vehicleAssignment:
                    if (VehicleAssignments != null) DeleteFrom(VehicleAssignments, vehicleAssignment.Id);
                    break;

                case VirtualCard virtualCard:
                    if (ExtendedVirtualCards != null) DeleteFrom(ExtendedVirtualCards, virtualCard.Id);
                    break;

                case TagAssignment tagAssignment:
                    lock (_syncTagAssignmentsLock)
                    {
                        if (TagAssignments != null) DeleteFrom(TagAssignments, tagAssignment.Id);
                    }
                    break;

                case Transaction transaction:
                    if (Transactions != null) DeleteFrom(Transactions, transaction.Id);
                    break;

                case InvoiceTransaction invoiceTransaction:
                    if (InvoiceTransactions != null) DeleteFrom(InvoiceTransactions, invoiceTransaction.Id);
                    break;

                case Absence absence:
                    if (Absences != null) DeleteFrom(Absences, absence.Id);
                    break;

                case ContactCompany contactCompany:
                    if (ContactCompanies != null) DeleteFrom(ContactCompanies, contactCompany.Id);
                    break;

                // Invoices are removed from ExtendedInvoices and their mission's list, not from
                // Invoices.
                case Invoice invoiceToDelete:
                    ExtendedInvoice extendedInvoiceToDelete = GetItemFrom<ExtendedInvoice>(ExtendedInvoices, invoiceToDelete.Id);
                    if (extendedInvoiceToDelete != null) DeleteInvoiceInViewModel(extendedInvoiceToDelete);
                    break;

                // Missions are removed from ExtendedMissions only; Missions keeps them.
                case Mission missionToDelete:
                    DeleteFrom(ExtendedMissions, missionToDelete.Id);
                    break;
            }
        }

        /// <summary>
        /// Performs the in-memory removal first. Then, for invoices and missions only, it runs the
        /// view update that receives the sync change set.
        /// </summary>
        private void DeleteFromDB<T>(T entity, SyncObjects.ToChange toChange) where T : class
        {
            DeleteFromDB(entity);

            switch (entity)
            {
                case Invoice invoice:
                    UpdateViewForInvoiceDeleted(invoice, toChange);
                    break;
                case Mission mission:
                    UpdateViewForMissionDeleted(mission, toChange);
                    break;
            }
        }

        /// <summary>
        /// Invoices inside missions and ExtendedInvoices are counted separately, with Distinct
        /// applied to each source. An invoice Id present in both sources adds 1 to each count,
        /// giving 2.
        /// </summary>
        public int AssignedInvoicesCount(Category category)
        {
            return CountAffectedObjects(
                category,
                ExtendedMissions.SelectMany(m => m.InvoiceList),
                ExtendedInvoices,
                i => i.Category_Id == category.Id);
        }

        /// <summary>
        /// InvoiceRules is passed where invoices are expected, and rules are matched on
        /// ParentCategory_Id rather than Category_Id.
        /// </summary>
        public int AssignedRulesCount(Category category)
        {
            // Only the rule list is counted, so each matching rule is counted once.
            return CountAffectedObjects(
                category,
                InvoiceRules,
                Enumerable.Empty<IInvoiceBase>(),
                x => x.ParentCategory_Id == category.Id);
        }

        /// <summary>
        /// Same counting as for categories, with invoices matched on PaymentInstrument_Id.
        /// </summary>
        public int AssignedPaymentInstrumentsCount(PaymentInstrument paymentInstrument)
        {
            return CountAffectedObjects(
                paymentInstrument,
                ExtendedMissions.SelectMany(m => m.InvoiceList),
                ExtendedInvoices,
                x => x.PaymentInstrument_Id == paymentInstrument.Id);
        }

        /// <summary>
        /// Counts a number of in mission invoices & non mission invoices affected by entityToDelete.
        /// </summary>
        /// <typeparam name="T">The type of deleted entity.</typeparam>
        /// <param name="entityToDelete">Entity to be deleted.</param>
        /// <param name="inMissionInvoices">All in mission invoices</param>
        /// <param name="noMissionInvoices">All free invoices or invoices that are not in a mission.</param>
        /// <param name="invoiceRelatedToDeletedEntityRule">Copy of entities that are related to the entityToDelete. They all should share the same type (o the entity type).</param>
        private int CountAffectedObjects<T>(T entityToDelete, IEnumerable<IInvoiceBase> inMissionInvoices, IEnumerable<IInvoiceBase> noMissionInvoices, Func<IInvoiceBase, bool> invoiceRelatedToDeletedEntityRule)
        {
            // Can be multiple objects than have the same Id as the entityToDelete. Don't know why but it comes.
            var nonRemovedInvoices = inMissionInvoices.Where(invoice => invoice.Remove == false)
                .Where(invoiceRelatedToDeletedEntityRule)
                .Select(i => i.Id)
                .Distinct()
                .ToList()
                .Count();

            // Same as above.
            nonRemovedInvoices += noMissionInvoices.Where(invoice => invoice.Remove == false)
                .Where(invoiceRelatedToDeletedEntityRule)
                .Select(i => i.Id)
                .Distinct()
                .ToList()
                .Count();

            // Sum of the two per-source distinct counts. It is 0 when nothing references the
            // entity.
            return nonRemovedInvoices;
        }
    }
}
