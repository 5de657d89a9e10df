/*
 * Bulk update entry points for the view model. Each UpdateDB... method loops over its input and
 * hands every item to the matching UpdateDBObject overload; categories are processed under
 * _categoriesLock. The GetUpdated... queries collect the tags and custom field values of a
 * mission's invoices and the favourite categories, skipping exported tags and categories. Two
 * static dictionaries queue post-processed attachment requests. The upload queue is turned into
 * upload requests and then cleared, while the download queue is only cleared.
 */
using Bratera.Service.Common;
using Bratera.Service.Common.Abstractions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Model
{
    // updaters for Viewmodel
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Static, so shared by all view model instances. Each Guid key maps to a set of upload
        /// requests. It is read and cleared under syncAtt and pppUploadLock.
        /// </summary>
        private static Dictionary<Guid, HashSet<AttachedFileUploadRequest>> PostProcessedImagesToUpload;
        /// <summary>
        /// Static and shared by all instances. It is cleared under pppDownloadLock and syncAttDown.
        /// </summary>
        private static Dictionary<Guid, ImageDownloadRequest> PostProcessedImagesToDownload;

        public void AddInvoices(List<Invoice> invoices)
        {
            foreach (var invoice in invoices)
            {
                UpdateDBObject(invoice);
                InvoiceInsertedInView(invoice);                    
            }

            // Affiliate locations are built only from invoices with a LocAffiliate, using its
            // Value_Id as Id. They are sent in a single call.
            UpdateAffiliateLocation(invoices
                .Where(i => i.LocAffiliate != null)
                .Select(i => new BrateraCashless.Model.AffiliateLocation()
                {
                    Id = i.LocAffiliate.Value_Id,
                    PointOfService = i.PointOfService,
                    City = i.City,
                    PlaceName = i.PlaceName,
                    PostalCode = i.PostalCode,
                    StateOrProvince = i.StateOrProvince,
                    HouseNumber = i.HouseNumber
                })
                .ToList());
        }

        /// <summary>
        /// Update the database with the given payment instruments
        /// </summary>
        /// <param name="updatedPaymentInstrumentsForServer"></param>
        public void UpdateDBPaymentInstruments(IEnumerable<PaymentInstrument> updatedPaymentInstrumentsForServer)
        {
            foreach (PaymentInstrument paymentInstrument in updatedPaymentInstrumentsForServer)
            {
                UpdateDBObject(paymentInstrument);
            }
        }
        /// <summary>
        /// Update the database with the given invoices
        /// </summary>
        /// <param name="updatedInvoicesForServer"></param>
        public void UpdateDBInvoices(IEnumerable<Invoice> updatedInvoicesForServer)
        {
            foreach (Invoice invoice in updatedInvoicesForServer)
            {
                UpdateDBObject(invoice);
            }
        }

        /// <summary>
        /// Update the database with the given new categories
        /// </summary>
        /// <param name="updatedCategoriesForServer"></param>
        public void UpdateDBCategories(IEnumerable<Category> updatedCategoriesForServer)
        {
            // The lock is held across the whole batch, so code taking _categoriesLock sees the
            // categories either before or after all updates.
            lock (_categoriesLock)
            {
                foreach (Category category in updatedCategoriesForServer)
                {
                    UpdateDBObject(category);
                }
            }
        }

        /// <summary>
        /// Update the database with the given new rules
        /// </summary>
        /// <param name="updatedRulesForServer"></param>
        public void UpdateDBRules(IEnumerable<Rule> updatedRulesForServer)
        {
            foreach (Rule rule in updatedRulesForServer)
            {
                UpdateDBObject(rule);
            }
        }

        /// <summary>
        /// Update the database with the given new vehicles
        /// </summary>
        /// <param name="updatedExtendedVehiclesForServer"></param>
        public void UpdateDBExtendedVehicles(IEnumerable<ExtendedVehicle> updatedExtendedVehiclesForServer)
        {
            foreach (ExtendedVehicle extendedVehicle in updatedExtendedVehiclesForServer)
            {
                UpdateDBObject(extendedVehicle);
            }
        }

        /// <summary>
        /// Update the database with the given missions
        /// </summary>
        /// <param name="updatedMissionsForServer"></param>
        public void UpdateDBMissions(IEnumerable<Mission> updatedMissionsForServer)
        {
            foreach (Mission mission in updatedMissionsForServer)
            {
                UpdateDBObject(mission);
            }
        }

        /// <summary>
        /// Update the database with the given VirtualCards
        /// </summary>
        /// <param name="updatedVirtualCardsForServer"></param>
        public void UpdateDBVirtualCards(IEnumerable<VirtualCard> updatedVirtualCardsForServer)
        {
            foreach (VirtualCard mission in updatedVirtualCardsForServer)
            {
                UpdateDBObject(mission);
            }
        }

        public IEnumerable<Tag> GetUpdatedTags(Guid missionId)
        {
            var tags = new List<Tag>();
            // Returns an empty result when the mission has no invoices.
            var invoices = GetInvoicesList(missionId);
            if (invoices?.Any() == true)
            {
                // The lazy load runs before the lock is taken.
                if (TagAssignments == null) UpdateLocallyStoredTagAssignments();
                lock (_syncTagAssignmentsLock)
                {
                    foreach (var invoice in invoices)
                    {
                        var tagAssignments = from assignment in TagAssignments
                                             where assignment.TrackedId.Equals(invoice.Id) && assignment.SyncState != SyncState.ExportSucceeded
                                             select assignment;

                        // Exported assignments and exported tags are both skipped.
                        tags.AddRange((from tagTrans in tagAssignments
                                       from tag in Tags
                                       where tag.Id.Equals(tagTrans.Tags_Id) && tag.SyncState != SyncState.ExportSucceeded
                                       select tag));
                    }
                }
            }

            // Distinct removes tags collected from several invoices, using the Tag type's
            // equality. It is applied lazily when the result is enumerated.
            return tags.Distinct();
        }

        public IEnumerable<CustomFieldValue> GetUpdatedCustomFields(Guid missionId)
        {
            var customFields = new List<CustomFieldValue>();
            var invoices = GetInvoicesList(missionId);
            // Custom field values are loaded even when the mission has no invoices.
            if (CustomFieldsValues == null) UpdateLocallyStoredCustomFields();
            if (invoices?.Any() == true)
            {
                foreach (var invoice in invoices)
                {
                    // Values are matched on Entity_Id only, with no sync-state filter.
                    var t = from cf in CustomFieldsValues
                            where cf.Entity_Id == invoice.Id
                            select cf;
                    customFields.AddRange(t);
                }
            }

            return customFields.Distinct();
        }

        public IEnumerable<Category> GetUpdatedFavoriteCategories()
        {
            // A lazy query, so later changes to Categories show up when the result is enumerated.
            return Categories.Where(c => c.IsFavorite && c.SyncState != SyncState.ExportSucceeded);
        }

        public void UpdatePostProcessedImagesToUpload()
        {
            // The unlocked check avoids locking when nothing is queued. The null check inside the
            // locks catches a clear made in between. Locks are taken in the order syncAtt, then
            // pppUploadLock.
            if (PostProcessedImagesToUpload?.Any() == true)
            {
                lock (syncAtt)
                {
                    lock (pppUploadLock)
                    {
                        if (PostProcessedImagesToUpload == null) return;
                        // Keys are already unique, so each group holds one set. The result is a
                        // detached copy of the static dictionary with fresh HashSets.
                        var pppointsUploads = PostProcessedImagesToUpload.GroupBy(kvp => kvp.Key)
                                                                         .ToDictionary(grouping => grouping.Key, grouping => new HashSet<AttachedFileUploadRequest>(grouping.SelectMany(g => g.Value)));
                        if (pppointsUploads.Any())
                        {
                            // Invoice Ids come from the keys, and the known declarations are
                            // passed along with them. The returned requests are appended to
                            // attachedFileForUploadRequests.
                            attachedFileForUploadRequests.AddRange(ServiceTransferHelper.AttachmentItemsToUpload(ServiceHelper,
                                                                                                                 LocalDB,
                                                                                               invoiceIdsToCheck: pppointsUploads.Keys,
                                                                                 knownPostProcessedAttachedFileDeclarations: pppointsUploads));
                            // The queue is cleared only after the requests were appended, and only
                            // when there was something to send.
                            PostProcessedImagesToUpload = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the download queue under pppDownloadLock, then syncAttDown. Nothing is downloaded
        /// here.
        /// </summary>
        public void UpdatePostProcessingImagesToDownload()
        {
            if (PostProcessedImagesToDownload?.Any() == true)
            {
                lock (pppDownloadLock)
                {
                    lock (syncAttDown)
                    {
                        PostProcessedImagesToDownload = null;
                    }
                }
            }
        }

    }
}
