using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using Bratera.Service.Common.Abstractions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region SETTERS
        /// <summary>
        /// Up the new invoice in the viewModel
        /// </summary>
        /// <param name="newInvoice"></param>
        public async Task UpdateDBObject(Invoice newInvoice)
        {
            // Null collections are only logged; execution continues and may throw further down.
            if (ExtendedInvoices == null)
            {
                Logger.Trace("ExtendedInvoices is null", null, true, "UpdateDBObject_Invoice");
            }

            ExtendedInvoice oldExtendedInvoice = GetItemFrom<ExtendedInvoice>(ExtendedInvoices, newInvoice.Id);
            if (oldExtendedInvoice == null)
            {
                Logger.Trace("oldExtendedInvoice is null", null, true, "UpdateDBObject_Invoice");
            }

            ExtendedMission oldMission = oldExtendedInvoice?.Mission;
            if (oldMission == null)
            {
                Logger.Trace("oldMission is null", null, true, "UpdateDBObject_Invoice");
            }

            // Converts the amount deducted from an advance at the invoice date, or its creation
            // date; Item1 is the converted value and Item2 the validated one.
            var deductedValueFromAdvance = await GetConvertedDeductedValues(
                newInvoice.DeductedValueFromAdvance,
                newInvoice.Currency,
                newInvoice.GetDateInvoiceOrDateCreation());

            IPerdiemConfiguration perdiemConfig = perdiemHelpers.GetLastActivePerdiemConfig(GetPerDiemConfig());
            // Each related object is looked up by the new id, falling back to the one held by the
            // previous version of the invoice.
            var newExtendedInvoice =
                new ExtendedInvoice(
                    newInvoice,
                    GetItemFrom(Categories, newInvoice.Category_Id, oldExtendedInvoice?.Category),
                    GetItemFrom(ExtendedMissions, newInvoice.Mission_Id, oldExtendedInvoice?.Mission),
                    GetItemFrom(PaymentInstruments, newInvoice.PaymentInstrument_Id, oldExtendedInvoice?.PaymentInstrument),
                    GetItemFrom(Projects, newInvoice.Project_Id, oldExtendedInvoice?.Project),
                    null,
                    null,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false,
                    false,
                    GetObjectTags(newInvoice.Id, true),
                    perdiemConfig,
                    convertToBaseCurrencyValue: deductedValueFromAdvance.Item1,
                    deductedValueFromAdvance: newInvoice.DeductedValueFromAdvance,
                    validatedConvertToBaseCurrencyValue: deductedValueFromAdvance.Item2);

            //update extendedInvoice
            if (ExtendedMissions == null)
            {
                Logger.Trace("ExtendedMissions is null", null, true, "UpdateDBObject_Invoice");
            }
            // Falls back to Missions when the extended list does not hold the mission.
            Mission mission = ExtendedMissions?.FirstOrDefault(m => m.Id == newInvoice.Mission_Id) ?? GetMission(newInvoice.Mission_Id);
            if (mission == null)
            {
                Logger.Trace("mission is null", null, true, "UpdateDBObject_Invoice");
            }

            // A missing mission or one marked ExportSucceeded is only logged; the update still
            // proceeds.
            if (mission == null || mission.SyncState == Bratera.Service.Common.SyncState.ExportSucceeded)
            {
                Logger.Trace($"Problem in invoice {newInvoice.Id} update, mission {newInvoice.Mission_Id} is non-existing", null, true, "UpdateDBObject_Invoice");
            }

            ExtendedMission extendedMission = mission as ExtendedMission ?? mission?.GetExtendedMission(this);
            if (extendedMission == null)
            {
                Logger.Trace("extendedMission is null", null, true, "UpdateDBObject_Invoice");
            }

            // Existing invoices are replaced in place; new ones are added under a lock on the
            // collection.
            if (ExtendedInvoices.Any(i => i.Id == newExtendedInvoice.Id))
            {
                this.UpdateItemInObservableCollection(ExtendedInvoices, collectionCache, newExtendedInvoice);
            }
            else
            {
                lock (ExtendedInvoices)
                {
                    ExtendedInvoices.Add(newExtendedInvoice);
                }
            }

            if (extendedMission != null)
            {
                UpdateItemInObservableCollection(extendedMission.InvoiceList, collectionCache, newExtendedInvoice);
            }

            // When the invoice moved to another mission, both missions are updated; otherwise the
            // current mission's totals are recomputed.
            if (oldMission != newExtendedInvoice.Mission)
            {
                ExtendedMission.RemoveInvoiceFromExtendedMission(oldExtendedInvoice, oldMission);
                ExtendedMission.AddInvoiceToExtendedMission(newExtendedInvoice, newExtendedInvoice.Mission);
            }
            else
            {
                newExtendedInvoice.Mission?.RecomputeAll();
            }

            //if the newInvoice has to be deleted... remove it now
            if (newInvoice.SyncState == Bratera.Service.Common.SyncState.ExportSucceeded)
            {
                DeleteInvoiceInViewModel(newExtendedInvoice);
            }
        }

        /// <summary>
        /// Notify for a new invoice in the view, invoice that is in the database
        /// </summary>
        /// <param name="invoice"></param>
        public void InvoiceInsertedInView(Invoice invoice)
        {
            // An extended invoice is built only when both its category and payment instrument are
            // known.
            PaymentInstrument paymentInstrument = PaymentInstruments?.FirstOrDefault(i => i.Id == invoice.PaymentInstrument_Id);
            Category category = Categories?.FirstOrDefault(c => c.Id == invoice.Category_Id);

            if (ExtendedInvoices == null)
            {
                ExtendedInvoices = new List<ExtendedInvoice>();
            }

            ExtendedInvoice extendedInvoice = null;
            if (category != null && paymentInstrument != null)
            {
                extendedInvoice = invoice.PopulateExtendedInvoice(this);
                if (ExtendedInvoices?.Any(i => i.Id == extendedInvoice.Id) == true)
                {
                    this.UpdateItemInObservableCollection(ExtendedInvoices, collectionCache, extendedInvoice);
                }
                else
                {
                    ExtendedInvoices?.Add(extendedInvoice);
                }
            }

            if (invoice.Vehicle_Id.HasValue)
            {
                var extVehicle = ExtendedVehicles?.FirstOrDefault(v => v.Id == invoice.Vehicle_Id.Value);
                extVehicle?.InvoiceList.Add(invoice);
            }

            var missionId = invoice.Mission_Id;

            // The raw invoice is added to every matching mission that does not already hold it.
            ExtendedMissions?.Where(extendedMission => extendedMission.Id == missionId)?.ForEach(m => { if (!m.InvoiceList.Any(i => i.Id == invoice.Id)) m.InvoiceList.Add(invoice); });
            // When no extended mission matches, the mission reached through the extended invoice
            // receives it instead.
            if (extendedInvoice != null && ExtendedMissions?.Any(extendedMission => extendedMission.Id == missionId) != true)
            {
                extendedInvoice.Mission?.InvoiceList.Add(invoice);
            }

            //we could have zero invoice inside! (all invoices deleted)

            UpdateViewForNewOrModifiedInvoice(invoice);
        }

        /// <summary>
        /// Up the new paymentInstrument in the viewModel
        /// </summary>
        /// <param name="paymentInstrument"></param>
        public async Task UpdateDBObject(PaymentInstrument paymentInstrument)
        {
            // After updating the instrument, every invoice using it is updated and re-inserted in
            // the view so the new instrument shows.
            UpdateDBObject(PaymentInstruments, paymentInstrument);
            UpdateItemInObservableCollection(paymentInstrument);

            // The list is copied first because the calls below change ExtendedInvoices while it is
            // looped over.
            List<Invoice> invoices = ExtendedInvoices.Where(i => i.PaymentInstrument_Id == paymentInstrument.Id).Select(i => (Invoice)i).ToList();
            foreach (Invoice invoice in invoices)
            {
                await UpdateDBObject(invoice);
                InvoiceInsertedInView(invoice);
            }

            //update extendedInvoice
            Invoice invoiceMatchingPaymentInstrument = ExtendedInvoices.Where(i => i.PaymentInstrument_Id == paymentInstrument.Id).FirstOrDefault();
            if (invoiceMatchingPaymentInstrument == null)
            {
                return;
            }
            int index = ExtendedInvoices.FindIndex(item => item.Id == invoiceMatchingPaymentInstrument.Id);
            // A missing instrument at that index is recorded as a database inconsistency rather
            // than updated.
            if (GetPaymentInstrumentFrom(index) == null)
            {
                LocalDB.LogDatabaseInconsistency();
            }
            else
            {
                this.UpdateItemInObservableCollection(ExtendedInvoices, collectionCache, index, paymentInstrument);
            }
        }

        /// <summary>
        /// Notify for a new PaymentInstrument in the view, PaymentInstrument that is in the database
        /// </summary>
        /// <param name="paymentInstrument"></param>
        public void PaymentInstrumentInsertedInView(PaymentInstrument paymentInstrument)
        {
            if (ExtendedInvoices == null)
            {
                ExtendedInvoices = new List<ExtendedInvoice>();
            }

            // The invoice list is copied before re-inserting, since insertion adds to
            // ExtendedInvoices.
            List<Invoice> invoices = ExtendedInvoices.Where(i => i.PaymentInstrument_Id == paymentInstrument.Id).Select(i => (Invoice)i).ToList();
            foreach (Invoice invoice in invoices)
            {
                InvoiceInsertedInView(invoice);
            }
        }

        /// <summary>
        /// If the payment instrument was deleted in the database, update ui
        /// </summary>
        /// <param name="paymentInstrument">payment instrument with remove flag</param>
        public void PaymentInstrumentDeletedInView(PaymentInstrument paymentInstrument)
        {
            var foundPaymentInstrument = (from p in PaymentInstruments
                                          where p.Id == paymentInstrument.Id
                                          select p).FirstOrDefault();
            if (foundPaymentInstrument != null)
            {
                PaymentInstruments.Remove(foundPaymentInstrument);
            }

            // Invoices still using the deleted instrument lose their reference and are
            // re-inserted; those marked ExportSucceeded are skipped.
            List<ExtendedInvoice> extendedInvoicesToRemove = (from i in ExtendedInvoices
                                                              where i.PaymentInstrument_Id == paymentInstrument.Id
                                                              select i).ToList();

            foreach (ExtendedInvoice iToDel in extendedInvoicesToRemove)
            {
                if (iToDel != null && iToDel.SyncState != SyncState.ExportSucceeded)
                {
                    iToDel.PaymentInstrument_Id = null;
                    InvoiceInsertedInView(iToDel);
                }
            }
        }

        /// <summary>
        /// Up the new category in the viewModel
        /// </summary>
        /// <param name="category"></param>
        public void UpdateDBObject(Category category)
        {
            // GetMealCategory always returns null here, so MealCategory is cleared on each update.
            category.MealCategory = GetMealCategory(category);
            UpdateDBObject(Categories, category);

            // Every extended invoice of this category is pointed at the new instance.
            ExtendedInvoices.Where(invoice => invoice.Category_Id == category.Id).ForEach(invoice =>
            {
                invoice.Category = category;
            });
        }

        private MealCategory? GetMealCategory(Category category)
        {
            return null;
        }

        /// <summary>
        /// Notify for a new category in the view, category that is in the database
        /// </summary>
        /// <param name="category"></param>
        public void CategoryInsertedInView(Category category)
        {
            ExtendedInvoices.Where(invoice => invoice.Category_Id == category.Id).ForEach(invoice =>
            {
                invoice.Category = category;
            });
        }

        /// <summary>
        /// Up the new rule in the viewModel
        /// </summary>
        /// <param name="rule"></param>
        public void UpdateDBObject(Rule rule)
        {
            if (rule.IsInvoiceRuleElementType())
            {
                UpdateDBObject(InvoiceRules, rule);
            }
            else if (rule.IsVirtualCardRuleElementType())
            {
                UpdateDBObject(VirtualCardRules, rule);
            }
        }

        /// <summary>
        /// Notify for a new rule in the view, rule that is in the database
        /// </summary>
        /// <param name="rule"></param>
        public void RuleInsertedInView(Rule rule)
        {
            // atm nothing needs to be done
        }

        /// <summary>
        /// Up the new vehicle in the viewModel
        /// </summary>
        /// <param name="vehicle"></param>
        public void UpdateDBObject(ExtendedVehicle vehicle)
        {
            UpdateDBObject(ExtendedVehicles, vehicle);

            // Vehicle invoices get their vehicle, vehicle id and location cleared and their
            // missions recomputed.
            var invoicesInMission = ExtendedInvoices.Where(i => i.Vehicle_Id == vehicle.Id);

            if (invoicesInMission.Count() != 0)
                UpdateWorkedMissionsOnVehicleInvoices(invoicesInMission.ToList());

            UpdateItemInObservableCollection(vehicle);
        }

        /// <summary>
        /// Notify for a new vehicle in the view, vehicle that is in the database
        /// </summary>
        /// <param name="vehicle"></param>
        public void VehicleInsertedInView(ExtendedVehicle vehicle)
        {
            var invoicesInMission = InvoicesInMission(vehicle.Id);

            if (invoicesInMission.Count() != 0)
                UpdateWorkedMissionsOnVehicleInvoices(invoicesInMission);
        }

        /// <summary>
        /// If the vehicle was deleted in the database, update ui
        /// </summary>
        /// <param name="vehicle">vehicle with remove flag</param>
        public void VehicleDeletedInView(ExtendedVehicle vehicle)
        {
            // The vehicle leaves the list first, then its invoices are detached from it.
            this.DeleteFrom(this.ExtendedVehicles, vehicle.Id);

            var invoicesInMission = InvoicesInMission(vehicle.Id);

            if (invoicesInMission.Count() != 0)
                UpdateWorkedMissionsOnVehicleInvoices(invoicesInMission);
        }

        /// <summary>
        /// Notify for a modified mission in the view, mission that is in the database
        /// </summary>
        /// <param name="mission"></param>
        public void UpdateViewForMissionModified(Mission mission)
        {
            // Update viewmodel
            var existingMission = ExtendedMissions.FirstOrDefault(i => i.Id == mission.Id);

            // An existing mission is updated in place so references held elsewhere stay valid.
            if (existingMission != null)
            {
                existingMission.UpdateBase(mission);
                Update(ExtendedMissions, existingMission);
            }
            else
            {
                ExtendedMission foundMission = ConvertToExtendedMission(mission);
                ExtendedMissions?.Add(foundMission);
            }
        }

        /// <summary>
        /// If the mission was deleted in the database, update ui
        /// </summary>
        /// <param name="mission">mission with remove flag</param>
        public void MissionDeletedInView(Mission mission)
        {
            this.DeleteFrom(this.Missions, mission.Id);
	        this.DeleteFrom(this.ExtendedMissions, mission.Id);
        }

        /// <summary>
        /// Notify for a new mission in the view, mission that is in the database
        /// </summary>
        /// <param name="mission"></param>
        public void UpdateViewForMissionInserted(Mission mission)
        {
            // Missions are added under _missionsLock; totals are then incremented for each known
            // invoice.
            var missionId = mission.Id;
            ExtendedMission foundMission = mission.GetExtendedMission(this);

            if (!ExtendedMissions.Any(m => m.Id == missionId))
            {
                lock (_missionsLock)
                {
                    ExtendedMissions.Add(foundMission);
                }
            }

            var invoiceIds = foundMission.InvoiceIdList.ToList();
            foreach (var invoiceId in invoiceIds)
            {
                var extInvoice = ExtendedInvoices?.FirstOrDefault(i => i.Id == invoiceId);
                if (extInvoice != null)
                {
                    extInvoice.Mission = foundMission;
                    if (!foundMission.InvoiceList.Any(invoice => invoice.Id == invoiceId))
                    {
                        lock (_missionsLock)
                        {
                            foundMission.InvoiceList.Add(extInvoice);
                        }
                    }
                    // Totals are added to without resetting, so calling this twice for the same
                    // mission counts its invoices twice.
                    foundMission.TotalAmount += extInvoice.ConvertedValueToMissionCurrency;
                    foundMission.TotalNormalizedAmount += (double)(extInvoice.ConvertedValueToBaseCurrency ?? 0);
                }
            }            
        }

        public void UpdateViewForVirtualCardModified(VirtualCard virtualCard)
        {
            var existingVirtualCard = ExtendedVirtualCards.FirstOrDefault(card => card.Id == virtualCard.Id);

            if (existingVirtualCard != null)
            {
                existingVirtualCard.UpdateBase(virtualCard);
                Update(ExtendedVirtualCards, existingVirtualCard);
            }
            else
            {
                ExtendedVirtualCard foundVirtualCard = ConvertToExtendedVirtualCard(virtualCard);
                ExtendedVirtualCards.AddOrReplace(foundVirtualCard);
            }
        }

        public void VirtualCardDeletedInView(VirtualCard virtualCard)
        {
            this.DeleteFrom(this.VirtualCards, virtualCard.Id);
            this.DeleteFrom(this.ExtendedVirtualCards, virtualCard.Id);
        }

        /// <summary>
        /// Notify for a new VirtualCard in the view, VirtualCard that is in the database
        /// </summary>
        /// <param name="virtualCard"></param>
        public void UpdateViewForVirtualCardInserted(VirtualCard virtualCard)
        {
            ExtendedVirtualCard foundVirtualCard = ConvertToExtendedVirtualCard(virtualCard);

            ExtendedVirtualCards.AddOrReplace(foundVirtualCard);
        }

        /// <summary>
        /// Notify for many new tags in the view, using the given tag assignments already in the database.
        /// </summary>
        /// <param name="tagAssignmentsList">List of tag assignments in the database.</param>
        public void UpdateViewForTagAssignments(List<TagAssignment> tagAssignmentsList)
        {
            // Assignments whose invoice cannot yet be shown are kept as resting, so they are
            // retained until the view model catches up with the database.
            List<TagAssignment> resting = new List<TagAssignment>();

            foreach (var tagAssignment in tagAssignmentsList)
            {
                // TrackedId must have a value; Value throws otherwise.
                Invoice invoice = LocalDB.GetObject<Invoice>(tagAssignment.TrackedId.Value);
                if (ExtendedInvoices.Any(i => i.Id == tagAssignment.TrackedId.Value) == true)
                {
                    InvoiceInsertedInView(invoice);
                }
                else if (invoice != null && GetCategory(invoice.Category_Id)?.SyncState == SyncState.ExportSucceeded && LocalDB?.OriginServer() != null)
                {
                    OperationResult result = GetObjectsFromServices(serviceHelper, LocalDB?.OriginServer(), out Categories categories, SynchroObjects.OriginServerState.GetModifiedObjects);
                    if (result.HasSucceeded == true)
                    {
                        Categories = categories;
                        InvoiceInsertedInView(invoice);
                    }
                    else
                    {
                        resting.Add(tagAssignment);
                        Logger.Trace("sfe: UpdateViewForTagAssignments. The equivalent category was ExportSucceeded and GetObject didn't help us much");
                    }
                }
                else if (invoice == null || (invoice.Mission_Id != null && LocalDB.GetMission(invoice.Mission_Id) == null))
                {
                    resting.Add(tagAssignment);
                }
                else
                {
                    OperationResult result = GetObjectsFromServices(serviceHelper, LocalDB?.OriginServer(), out Invoices invoices, SynchroObjects.OriginServerState.GetModifiedObjects);
                    if (result.HasSucceeded == true)
                    {
                        Invoices = invoices;
                        InvoiceInsertedInView(invoice);
                    }
                    else
                    {
                        resting.Add(tagAssignment);
                        Logger.Trace("sfe: UpdateViewForTagAssignments. There is a tag assignment for an invoice that is not in the viewmodel");
                    }
                }
            }
            //Some invoices can not be added, so we need to keep these tags until viewmodel is in sync with the database
            Logger.Trace("UpdateViewForTagAssignments. Resting TagAssignments.Count: " + resting.Count());
            lock (_syncTagAssignmentsLock)
            {
                // Handled assignments are stored and the scores of the live ones recomputed;
                // resting ones are stored regardless.
                if (resting.Count != tagAssignmentsList.Count)
                {
                    UpdateInCollection(TagAssignments, tagAssignmentsList.Except(resting));
                    tagAssignmentsList.Except(resting).Where(assignment => assignment.SyncState != SyncState.ExportSucceeded).ForEach(queuedTag => RecomputeInvoiceScore(queuedTag.TrackedId));
                }

                UpdateInCollection(TagAssignments, resting);
            }
            SendEventToServiceCenter($"UpdateViewForTagAssignments. Remaining TagAssignments.Count: {TagAssignments.Count}");
        }

        /// <summary>
        /// Notify for a modified tag in the view, tag that is in the database
        /// </summary>
        /// <param name="tag"></param>
        public void UpdateViewForTagModified(Tag tag)
        {
            // Update viewmodel
            var indexToUpdate = Tags.FindIndex(item => item.Id == tag.Id);
            // An unknown tag gives index -1, which is passed on unchanged.
            this.UpdateItemInObservableCollection(Tags, collectionCache, indexToUpdate, tag);
        }

        /// <summary>
        /// Notify for a new tag in the view, tag that is in the database
        /// </summary>
        /// <param name="tag"></param>
        public void UpdateViewForTagInserted(Tag tag)
        {
            // update viewmodel
            if (!Tags.Any(r => r.Id == tag.Id))
            {
                Tags.Add(tag);
            }
        }

        /// <summary>
        /// Notify for a modified assignment in the view, assignment that is in the database
        /// </summary>
        /// <param name="tagAssignment"></param>
        public void UpdateViewForTagAssignmentModified(TagAssignment tagAssignment)
        {
            lock (_syncTagAssignmentsLock)
            {
                // Update viewmodel
                var indexToUpdate = TagAssignments.FindIndex(item => item.Id == tagAssignment.Id);
                if (indexToUpdate != -1)
                {
                    TagAssignments[indexToUpdate] = tagAssignment;
                }
                else
                {
                    TagAssignments.Add(tagAssignment);
                }
            }
        }

        /// <summary>
        /// If the assignment was deleted in the database, update ui
        /// </summary>
        /// <param name="tagAssignment">assignment with remove flag</param>
        public void TagAssignmentDeletedInView(TagAssignment tagAssignment)
        {
            lock (_syncTagAssignmentsLock)
            {
                this.DeleteFrom(this.TagAssignments, tagAssignment.Id);
            }
        }

        /// <summary>
        /// Notify for a new assignment in the view, assignment that is in the database
        /// </summary>
        /// <param name="tagAssignment"></param>
        public void UpdateViewForTagAssignmentInserted(TagAssignment tagAssignment)
        {
            lock (_syncTagAssignmentsLock)
            {
                // Update viewmodel
                var assignmentsToRemove = TagAssignments.Where(a => a.TrackedId.Equals(tagAssignment.TrackedId) && a.Tags_Id == tagAssignment.Tags_Id).ToList();
                int indexToUpdate = -1;

                foreach (var assignmentToDelete in assignmentsToRemove)
                {
                    indexToUpdate = TagAssignments.FindIndex(item => item.Id == assignmentToDelete.Id);

                    if (indexToUpdate != -1)
                    {
                        TagAssignments.RemoveAt(indexToUpdate);
                    }
                }

                // add the item to replace the old one or if it is new
                TagAssignments.Add(tagAssignment);
            }
        }

        /// <summary>
        /// Notify for a modified transaction in the view, transaction that is in the database
        /// </summary>
        /// <param name="transaction"></param>
        public void UpdateViewForTransactionModified(Transaction transaction)
        {
            var existingTransaction = Transactions.FirstOrDefault(c => c.Id == transaction.Id);

            if (existingTransaction != null)
            {
                if (transaction.LocComment != null)
                {
                    // A transaction comment triggers recomputing the token on the service helper,
                    // which must be a ServerBrateraCashless.
                    RecomputeLcXToken((ServerBrateraCashless)serviceHelper);
                }

                //Check for InvoiceTransaction
                Invoice invoice = Invoices.FirstOrDefault(inv => inv.Transaction_Id != Guid.Empty && inv.Transaction_Id == transaction.Id);

                if (invoice != null)
                {
                    // An invoice counts as justified exactly when the transaction carries a
                    // comment.
                    invoice.IsJustified = transaction.LocComment != null;
                    List<Invoice> invoiceToUpdate = new List<Invoice> { invoice };
                    UpdateDBInvoices(invoiceToUpdate);
                    InvoiceInsertedInView(invoice);
                }

                //Check for AbsenceTransaction
                Absence absence = Absences.FirstOrDefault(a => a.Transaction_Id != Guid.Empty && a.Transaction_Id == transaction.Id);
                if (absence != null)
                {
                    absence.IsJustified = transaction.LocComment != null;
                    List<Absence> absenceToUpdate = new List<Absence> { absence };
                    UpdateDBAbsences(absenceToUpdate);
                }                
                
                //Update Transaction
                //Unit Test : UpdateViewForTransactionModified_OnTransactionModified_ShouldPass
                Update(Transactions, transaction);
            }
            else
            {
                AddTransactionToView(transaction);
            }
        }

        private void AddTransactionToView(Transaction transaction)
        {
            // Update viewmodel
            Transactions.Add(transaction);

            if (transaction.LocComment != null)
            {
                RecomputeLcXToken((ServerBrateraCashless)serviceHelper);
            }

            //update on invoice
            var invoice = Invoices.FirstOrDefault(inv => inv.Transaction_Id != Guid.Empty && inv.Transaction_Id == transaction.Id);

            if (invoice != null)
            {
                // Only the invoice or, failing that, the absence is updated, never both.
                invoice.IsJustified = transaction.LocComment != null;

                //don't update ui because it was done just before
                List<Invoice> invoiceToUpdate = new List<Invoice> { invoice };
                UpdateDBInvoices(invoiceToUpdate);

                InvoiceInsertedInView(invoice);
            }
            else
            {
                //update Absence.Transaction if necessary
                var absence = Absences.FirstOrDefault(a => a.Transaction_Id != Guid.Empty && a.Transaction_Id == transaction.Id);
                if (absence != null)
                {
                    absence.IsJustified = transaction.LocComment != null;

                    //don't update ui because it was done just before
                    List<Absence> absenceToUpdate = new List<Absence> { absence };
                    UpdateDBAbsences(absenceToUpdate);
                }
            }
        }

        /// <summary>
        /// Notify for a new transaction in the view, transaction that is in the database
        /// </summary>
        /// <param name="transaction"></param>
        public void UpdateViewForTransactionInserted(Transaction transaction)
        {
            // Update viewmodel
            Transactions.Add(transaction);

            if (transaction.LocComment != null)
            {
                RecomputeLcXToken((ServerBrateraCashless)serviceHelper);
            }

            Invoice correspondingInv = Invoices.FirstOrDefault(inv => inv.Transaction_Id != Guid.Empty && inv.Transaction_Id == transaction.Id);

            if (correspondingInv != null)
            {
                correspondingInv.IsJustified = transaction.LocComment != null;

                //don't update ui because it was done just before
                List<Invoice> invoice = new List<Invoice> { correspondingInv };
                UpdateDBInvoices(invoice);

                InvoiceInsertedInView(correspondingInv);
            }
        }

        /// <summary>
        /// Notify for a modified invoiceTransaction in the view, invoiceTransaction that is in the database
        /// </summary>
        /// <param name="invoiceTransaction"></param>
        public void UpdateViewForInvoiceTransactionModified(InvoiceTransaction invoiceTransaction)
        {
            // Update viewmodel
            var existingInvoiceTransaction = InvoiceTransactions.FirstOrDefault(c => c.Id == invoiceTransaction.Id);

            if (existingInvoiceTransaction != null)
            {
                Update(InvoiceTransactions, invoiceTransaction);
            }
            else
            {
                InvoiceTransactions.Add(invoiceTransaction);
            }

            //update on invoice
            Invoice invoice = Invoices.FirstOrDefault(inv => inv.Id == invoiceTransaction.Invoice_Id);

            if (invoice != null)
            {
                InvoiceInsertedInView(invoice);
            }
        }

        /// <summary>
        /// Notify for a new invoiceTransaction in the view, invoiceTransaction that is in the database
        /// </summary>
        /// <param name="invoiceTransaction"></param>
        public void UpdateViewForInvoiceTransactionInserted(InvoiceTransaction invoiceTransaction)
        {
            // Update viewmodel
            InvoiceTransactions.Add(invoiceTransaction);

            //update on invoice
            Invoice invoice = Invoices.FirstOrDefault(inv => inv.Id == invoiceTransaction.Invoice_Id);

            if (invoice != null)
            {
                InvoiceInsertedInView(invoice);
            }
        }

        /// <summary>
        /// Notify for a modified ExtendedAbsence in the view, ExtendedAbsence that is in the database
        /// </summary>
        /// <param name="extendedAbsence"></param>
        public void UpdateViewForAbsenceModified(ExtendedAbsence extendedAbsence)
        {
            Absence absence = Absences.FirstOrDefault(a => a.Id == extendedAbsence.Id);

            if (absence == null)
            {
                // The missing absence is built from the extended one; Begin and End must have
                // values or the casts throw.
                absence = new Absence()
                {
                    Id = extendedAbsence.Id,
                    Transaction = extendedAbsence.Transaction,
                    Begin = (System.DateTime)extendedAbsence.Begin,
                    End = (System.DateTime)extendedAbsence.End,
                    LocComment = extendedAbsence.LocComment,
                    SyncState = extendedAbsence.SyncState,
                    Remove = extendedAbsence.Remove,
                    Currency = extendedAbsence.Currency,
                    IsJustified = extendedAbsence.Transaction != null && extendedAbsence.Transaction.LocComment != null,
                    Value = extendedAbsence.SelectedCar ? extendedAbsence.KmValue : extendedAbsence.PublicTransportValue + extendedAbsence.TicketRestoValue,
                                        
                };

                Absences.Add(absence);
            }
            else
            {
                absence.Transaction = extendedAbsence.Transaction;
                Update(Absences, absence);
            }
        }

        /// <summary>
        /// Notify for a new Absence in the view, Absence that is in the database
        /// </summary>
        /// <param name="absence"></param>
        public void UpdateViewForAbsenceInserted(Absence absence)
        {
            var absenceToUpdate = Absences.FirstOrDefault(a => a.Id == absence.Id);

            if (absenceToUpdate != null)
            {
                //found and updated
                absenceToUpdate.Transaction = absence.Transaction;
                Update(Absences, absenceToUpdate);
            }
            else
            {
                //insert new Absence
                Absences.Add(absence);
            }
        }

        /// <summary>
        /// Notify for a modified ContactCompany in the view, ContactCompany that is in the database
        /// </summary>
        /// <param name="contactCompany"></param>
        public void UpdateViewForContactCompanyModified(ContactCompany contactCompany)
        {
            // Update viewmodel
            var indexToUpdate = ContactCompanies.FindIndex(item => item.Id == contactCompany.Id);
            this.UpdateItemInObservableCollection(ContactCompanies, collectionCache, indexToUpdate, contactCompany);
        }

        /// <summary>
        /// Notify for a new contact in the view, contact that is in the database
        /// </summary>
        /// <param name="contact"></param>
        public void UpdateViewForContactInserted(Contact contact)
        {
            // update viewmodel
            if (!Contacts.Any(r => r.Id == contact.Id))
            {
                Contacts.Add(contact);
            }
        }

        /// <summary>
        /// Update the database with the given ContactCompanies
        /// </summary>
        /// <param name="updatedContactCompaniesForServer"></param>
        public void UpdateDBContactCompanies(IEnumerable<ContactCompany> updatedContactCompaniesForServer)
        {
            foreach (ContactCompany contactCompany in updatedContactCompaniesForServer)
            {
                UpdateDBObject(ContactCompanies, contactCompany);
            }
        }

        /// <summary>
        /// Update the ContactWithContactCompanies from the contact companies
        /// </summary>
        /// <param name="contactCompanies"></param>
        public void UpdateContactWithContactCompanies(List<ContactCompany> contactCompanies)
        {
            var result = ContactWithContactCompanies.Select(c => c.ContactCompany).ToList();
            // The cache holds the list while the collection update runs and is cleared afterwards.
            _contactWithContactCompanycache = result;
            UpdateInCollection(result, contactCompanies);

            _contactWithContactCompanycache = null;
        }

        /// <summary>
        /// Update the ExtendedMission associated to the invoice
        /// </summary>
        /// <param name="invoice">invoice in the view</param>
        /// <param name="missionId">mission id to update</param>
        /// <param name="add">boolean to indicate if the invoice should be added or removed</param>
        public void UpdateExtendedMission(ExtendedInvoice invoice, Guid missionId, bool add)
        {
            // A Guid is never null, so this test always passes.
            if (missionId != null)
            {
                ExtendedMission extMission = ExtendedMissions.FirstOrDefault(x => x.Id == missionId);

                if (extMission != null)
                {
                    if (add) extMission.InvoiceList.Add(invoice);
                    else extMission.InvoiceList.Remove(invoice);

                    Update(ExtendedMissions, extMission);
                }
            }
        }

        /// <summary>
        /// Update the extended invoice associated to the invoice
        /// </summary>
        /// <param name="invoice">invoice in the view</param>
        public void UpdateExtendedInvoice(ExtendedInvoice invoice)
        {
            if (invoice != null)
            {
                ExtendedInvoice extendedInvoice = ExtendedInvoices.FirstOrDefault(x => x.Id == invoice.Id);

                if (extendedInvoice != null)
                {
                    Update(ExtendedInvoices, invoice);
                }
            }
        }

        /// <summary>
        /// Up the new flag onBalance in the ExtendedInvoice
        /// </summary>
        /// <param name="extendedInvoice"></param>
        /// <param name="onBalance"></param>
        public void UpdateDBObject(ExtendedInvoice extendedInvoice, bool onBalance)
        {
            // Moving the flag onto the balance also clears the mileage link.
            extendedInvoice.OnBalance = onBalance;
            extendedInvoice.Mileage_Guid = null;
            Update(ExtendedInvoices, extendedInvoice);
            Update(Invoices, extendedInvoice);
        }
        #endregion SETTERS
    }
}
