/*
 * Moves invoice images and attached files between the device and the server through persisted
 * queues. The upload passes read the image queue or the attached-file queue and check each entry
 * against the sync state of its local record. They send each entry either by device background
 * transfer or by a direct service call, remove the entries that are done, and save the queue back.
 * The download pass works the same way over a queue sorted by invoice creation date. Per-id
 * timestamp dictionaries hold back repeat uploads within two minutes, and per-file
 * ReaderWriterLockSlim entries in a shared dictionary guard file storage.
 */
#pragma warning disable CS4014
#pragma warning disable CS1998
#pragma warning disable 414 //REMOVE WARNINGS
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.ImageToolKit;
using Bratera.Foundations.Serialization;
using Bratera.Service.Client;
using NoteDeFraisPortable.WebService;
using System.Threading;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using PCLStorage;
using PCLCrypto;
using Acr.UserDialogs;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Helpers;
using Xamarin.Essentials;
using Bratera.Helpers;
using Object = System.Object;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Runs at most 5 rounds over a snapshot of the first three queued image requests, taking
        /// the lock on the queue object itself whenever it reads or changes the queue. After every
        /// item, finished entries are removed and the snapshot is rebuilt while the index keeps
        /// counting. Example: queue A,B,C,D; A succeeds, so the snapshot becomes B,C,D and index 1
        /// reads C next.
        /// </summary>
        public async Task UploadPendingPicturesUnderLock(Object context, Action<Action> dispatch)
        {
            var queue = this.GetImageUploadQueue();
            int loopIteration = 0;
            var hasImagesToUpload = false;
            List<ImageUploadRequest> subQueueToUpload;
            lock (queue)
            {
                hasImagesToUpload = queue.Count > 0;
                subQueueToUpload = queue.Values.Take(3).ToList();
            }

            while (hasImagesToUpload && loopIteration < 5)
            {
                loopIteration++;
                // Both collections live for one round, so removal after each item also re-removes
                // the earlier successes; Remove on a key that is already gone does nothing.
                var successfullItems = new List<Guid>();
                var failedItemsWithEmptyStream = new HashSet<Guid>();

                for (int queueItemPositionInQueue = 0; queueItemPositionInQueue < subQueueToUpload.Count; queueItemPositionInQueue++)
                {
                    var queueItem = subQueueToUpload[queueItemPositionInQueue];
                    var invoice = localDb.GetInvoice(queueItem.InvoiceId);
                    // Stored on the request because ShouldSkipUpload reads the sync state from
                    // there.
                    queueItem.InvoiceSyncState = invoice?.SyncState;
                    // && binds tighter than ||, so an entry is dropped without any upload when the
                    // invoice is gone, when it is already synced, or when all three OCR conditions
                    // hold together.
                    if (invoice == null || invoice.SyncState == SyncState.Sync || invoice.State != default(InvoiceState) && queueItem.DoOcr == true && (queueItem.IsPaymentOcr != true))
                    {
                        successfullItems.Add(queueItem.InvoiceId);
                    }
                    else
                    {
                        // A skipped entry stays queued, and continue also bypasses the removal
                        // block below for this item.
                        if (this.ShouldSkipUpload(queueItem))
                            continue;

                        if (queueItem.InBackgroundUpload)
                        {
                            // Any status other than Succeeded or Failed leaves the entry
                            // untouched, so a later pass polls it again.
                            var backgroundProcessResult = await this.Device.ProcessImageBackgroundUploadStatus(queueItem.InvoiceId);
                            switch (backgroundProcessResult)
                            {
                                case BackgroundTransfertStatus.Succeeded:
                                    MarkUploadAsSuccessful(dispatch, successfullItems, invoice, queueItem);
                                    break;

                                case BackgroundTransfertStatus.Failed:
                                    await TryUploadNonBackground(context, dispatch, successfullItems, failedItemsWithEmptyStream, queueItem, invoice);
                                    break;
                            }
                        }
                        else if (this.Device.SupportsBackgroundTransfer)
                        {
                            // The second argument tells the device whether the invoice is still in
                            // the Uploading state. When the device accepts the job, the entry
                            // stays queued with its flag set, and the next pass polls its status
                            // instead of sending it again.
                            if (await this.Device.QueueImageForBackgroundUpload(queueItem.InvoiceId, invoice.State == InvoiceState.Uploading, queueItem.GpsData))
                            {
                                queueItem.InBackgroundUpload = true;
                            }
                            else
                                await TryUploadNonBackground(context, dispatch, successfullItems, failedItemsWithEmptyStream, queueItem, invoice);
                        }
                        else
                        {
                            await TryUploadNonBackground(context, dispatch, successfullItems, failedItemsWithEmptyStream, queueItem, invoice);
                        }
                    }

                    // Removes successes and warning results, persists the queue, and refreshes the
                    // snapshot and loop condition after every single item.
                    lock (queue)
                    {
                        foreach (var itemToDelete in successfullItems)
                            queue.Remove(itemToDelete);
                        foreach (var itemToDelete in failedItemsWithEmptyStream)
                            queue.Remove(itemToDelete);

                        this.SetImageUploadQueue(queue);
                        hasImagesToUpload = queue.Count > 0;
                        subQueueToUpload = queue.Values.Take(3).ToList();
                    }
                }
            }
        }
        /// <summary>
        /// For each owner id, tries invoice, vehicle, virtual card, mission order and mission in
        /// that order, and stops at the first one found. Files are sent only when that record is
        /// Modified; mission orders go through ElementType.Invoice. When no record matches, the
        /// entry is left in the queue.
        /// </summary>
        public async Task UploadingPendingAttachedFilesUnderLock()
        {
            var queue = this.GetAttachedFilesUploadQueue();
            if (queue.IsNullOrEmpty())
            {
                return;
            }
            var successfullItems = new Dictionary<Guid, HashSet<AttachedFileUploadRequest>>();
            foreach (var item in queue)
            {
                // Enumerates a copy, so requests added to the live set during the awaits below do
                // not break this loop.
                List<AttachedFileUploadRequest> attachedFileUploadRequestsCopy = item.Value.ToList();
                var invoice = localDb.GetInvoice(item.Key);
                if (invoice != null && invoice.SyncState == SyncState.Modified)
                {
                    foreach (var uploadRequest in attachedFileUploadRequestsCopy)
                    {
                        await SyncAttachedFile(uploadRequest, invoice.Id, successfullItems, ElementType.Invoice);
                    }
                }
                if (invoice == null)
                {
                    var vehicle = localDb.GetVehicle(item.Key);
                    if (vehicle != null && vehicle.SyncState == SyncState.Modified)
                    {
                        foreach (var uploadRequest in attachedFileUploadRequestsCopy)
                        {
                            await SyncAttachedFile(uploadRequest, vehicle.Id, successfullItems, ElementType.Vehicle);
                        }
                    }
                    if (vehicle == null)
                    {
                        var virtualCard = localDb.GetVirtualCard(item.Key);
                        if(virtualCard != null && virtualCard.SyncState == SyncState.Modified)
                        {
                            foreach (var uploadRequest in attachedFileUploadRequestsCopy)
                            {
                                await SyncAttachedFile(uploadRequest, virtualCard.Id, successfullItems, ElementType.VirtualCard);
                            }
                        }
                        if(virtualCard == null)
                        {
                            var missionOrder = localDb.GetMissionOrder(item.Key);
                            if (missionOrder != null && missionOrder.SyncState == SyncState.Modified)
                            {
                                foreach (var uploadRequest in attachedFileUploadRequestsCopy)
                                {
                                    await SyncAttachedFile(uploadRequest, missionOrder.Id, successfullItems, ElementType.Invoice);
                                }
                            }
                            if(missionOrder == null)
                            {
                                var mission = localDb.GetMission(item.Key);
                                if (mission != null && mission.SyncState == SyncState.Modified)
                                {
                                    foreach (var uploadRequest in attachedFileUploadRequestsCopy)
                                    {
                                        await SyncAttachedFile(uploadRequest, mission.Id, successfullItems, ElementType.Mission);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // If every queued request for an id succeeded, the key is dropped; otherwise only the
            // succeeded ones are taken out. Example: 3 queued, 2 succeeded leaves 1. The succeeded
            // requests are the same instances held in the set, because the copy above shares
            // references.
            foreach (KeyValuePair<Guid, HashSet<AttachedFileUploadRequest>> succeededItem in successfullItems) //Clean Upload queue for Succeeded Upload of attached files
            {
                if (queue.ContainsKey(succeededItem.Key))
                {
                    if(queue[succeededItem.Key].Count == succeededItem.Value.Count)
                    {
                        queue.Remove(succeededItem.Key);
                    }
                    else
                    {
                        queue[succeededItem.Key].ExceptWith(succeededItem.Value);
                    }
                    this.SetAttachedFileUploadQueue(queue);
                }
            }
        }

        /// <summary>
        /// Reads the stored file for the owner id and picks the endpoint by element type: the
        /// invoice endpoint also sends VersionName, the vehicle endpoint has its own call, and
        /// every other type uses the generic call with the element type. A missing or empty file,
        /// or a failed call, records nothing, so the request stays queued.
        /// </summary>
        private async Task SyncAttachedFile(AttachedFileUploadRequest uploadRequest,Guid id, Dictionary<Guid, HashSet<AttachedFileUploadRequest>> successfullItems, ElementType elementType)
        {
            if (this.ShouldSkipAttachedFileUpload(uploadRequest))   
                return;

            using var attachedFile = await localDb.GetInvoiceAttachedFile(id, uploadRequest.FileName);
            if (attachedFile != null && attachedFile.Length > 0)
            {
                AddAttachedFileResponse result;
                if (elementType == ElementType.Invoice)
                {
                    result = await this.Service.AddInvoiceAttachedFile(User.UserToken, id, attachedFile, uploadRequest.FileName, uploadRequest.PhotoSource, uploadRequest.IsEncrypted, VersionName);
                }
                else if(elementType == ElementType.Vehicle)
                {
                    result = await this.Service.AddVehicleAttachedFile(User.UserToken, id, attachedFile, uploadRequest.FileName, uploadRequest.PhotoSource, uploadRequest.IsEncrypted);
                }
                else
                {
                    result = await this.Service.AddAttachedFile(User.UserToken, id, attachedFile, uploadRequest.FileName, uploadRequest.PhotoSource, uploadRequest.IsEncrypted, elementType);
                }
                if (result.IsSuccess)
                {
                    // Disposed here so the file is released before DeleteFile runs below; the
                    // using declaration disposes it again at scope end.
                    attachedFile.Dispose();
                    if (!successfullItems.ContainsKey(id))
                    {
                        successfullItems[id] = new HashSet<AttachedFileUploadRequest>();
                    }
                    // This flag lets ShouldSkipAttachedFileUpload hold back a repeat within two
                    // minutes.
                    uploadRequest.IsImageUploadedSuccessfully = true;
                    successfullItems[id].Add(uploadRequest);
                    await localDb.DeleteFile(Path.Combine(InvoicesAttachedFileFolderName, id.ToString()), uploadRequest.FileName);
                }
            }
        }
        /// <summary>
        /// Drops the attached-file queue entry for an id once GetInvoice no longer finds it. This
        /// checks invoices only, so any entry stored under that id is removed.
        /// </summary>
        public static void CleanUpAttachecFilesQueueIfNeeded(IViewModel model, Guid? invoiceId)
        {
            if (invoiceId != null)
            {
                var queue = model.GetAttachedFilesUploadQueue();
                if (queue.IsNullOrEmpty())
                    return;
                var invoice = model.GetInvoice(invoiceId.Value);
                if (invoice == null)
                {
                    queue.Remove(invoiceId.Value);
                    model.SetAttachedFileUploadQueue(queue);
                }
            }
        }

        public bool ShouldShowIntercom()
        {
            return !IsIxrirenClient() && !SettingsHelpers.IsIntercomHiddenForClient(CompanySettings, this.User.IsAdmin());
        }

        /// <summary>
        /// Always refreshes the timestamp for the invoice. It returns true when DoOcr is not true
        /// and either the invoice is not Modified, or it was seen less than 2 minutes ago and its
        /// image already went up. Example: a call at t=0 and another at t=1 min on an uploaded
        /// request skips, and the window restarts at t=1.
        /// </summary>
        private bool ShouldSkipUpload(ImageUploadRequest imageUploadRequest)
        {
            lock (pendingInvoicesToUpload)
            {
                bool result = false;
                var now = DateTime.UtcNow;
                if ((imageUploadRequest.InvoiceSyncState != SyncState.Modified || (pendingInvoicesToUpload.TryGetValue(imageUploadRequest.InvoiceId, out var lastUploadedDate) && (now - lastUploadedDate).TotalMinutes < 2 && imageUploadRequest.IsImageUploadedSuccessfully)) && imageUploadRequest.DoOcr != true)
                {
                    result = true;
                }
                pendingInvoicesToUpload[imageUploadRequest.InvoiceId] = now;
                return result;
            }
        }
        /// <summary>
        /// Same two-minute check as for images, keyed by the request's InvoiceId, which holds the
        /// owner id, with no sync-state or OCR condition.
        /// </summary>
        private bool ShouldSkipAttachedFileUpload(AttachedFileUploadRequest attachedFileUploadRequest)
        {
            lock (pendingAttachedFilesToUpload)
            {
                bool result = false;
                var now = DateTime.UtcNow;
                if (pendingAttachedFilesToUpload.TryGetValue(attachedFileUploadRequest.InvoiceId, out var lastUploadedDate) && (now - lastUploadedDate).TotalMinutes < 2 && attachedFileUploadRequest.IsImageUploadedSuccessfully)
                {
                    result = true;
                }
                pendingAttachedFilesToUpload[attachedFileUploadRequest.InvoiceId] = now;
                return result;
            }
        }
        /// <summary>
        /// Does nothing when offline or when the queue is empty. Processed positions are prepended,
        /// which leaves the list in descending order, so RemoveAt never shifts a position still to
        /// be removed. Example: successes at 1 and 4 give [4,1]; removing 4 first keeps 1 valid.
        /// </summary>
        private async Task DownloadPendingPicturesUnderLock()
        {
            var queue = this.GetSortedImageDownloadQueue();
            if (queue.Any() && this.IsOnline())
            {
                var successfullItemIndexes = new List<int>();

                for (int queueItemPositionInQueue = 0; queueItemPositionInQueue < queue.Count; queueItemPositionInQueue++)
                {
                    try
                    {
                        var queueItem = queue[queueItemPositionInQueue];

                        // Looks the invoice up in the in-memory ExtendedInvoices, not in localDb.
                        var invoice = ExtendedInvoices.FirstOrDefault(i => i.Id == queueItem.InvoiceId);

                        // Requests with no matching invoice, or whose invoice is already synced,
                        // count as done and leave the queue.
                        if (invoice == null || invoice.SyncState == SyncState.Sync)
                        {
                            successfullItemIndexes.Insert(0, queueItemPositionInQueue);
                            continue;
                        }

                        if (queueItem.InBackgroundDownload)
                        {
                            var backgroundProcessResult = await this.Device.ProcessImageBackgroundDownloadStatus(queueItem.InvoiceId);
                            switch (backgroundProcessResult)
                            {
                                case BackgroundTransfertStatus.Succeeded:
                                    MarkDownloadAsSuccessful(successfullItemIndexes, queueItemPositionInQueue);
                                    // These continue statements stop the item from being queued
                                    // for a new background transfer below.
                                    continue;
                                case BackgroundTransfertStatus.Failed:
                                    await TryDownload(successfullItemIndexes, queueItemPositionInQueue, queueItem, invoice);
                                    continue;
                                default:
                                    continue;
                            }
                        }

                        if (this.Device.SupportsBackgroundTransfer)
                        {
                            if (await this.Device.QueueImageForBackgroundDownload(queueItem.InvoiceId))
                            {
                                queueItem.InBackgroundDownload = true;
                            }
                            else
                                await TryDownload(successfullItemIndexes, queueItemPositionInQueue, queueItem, invoice);
                        }
                        else
                        {
                            await TryDownload(successfullItemIndexes, queueItemPositionInQueue, queueItem, invoice);
                        }
                    }
                    catch (Exception e)
                    {
                        // One failed item is reported, then the thread is blocked for 500 ms
                        // before the loop moves on; the item stays queued.
                        ReportBrateraExceptionAsErrorIfNeeded(e);
                        Task.Delay(500).Wait();
                    }
                }
                foreach (var indexToDelete in successfullItemIndexes)
                    queue.RemoveAt(indexToDelete);
                // The queue is stored back as a dictionary keyed by invoice id.
                this.SetImageDownloadQueue(queue?.Distinct()?.ToDictionary(q => q.InvoiceId, q => q));
                if (successfullItemIndexes.Count > 0)
                {
                    NotifyModelChanged();
                }
            }
        }
        /// <summary>
        /// Clears the background flag before the direct upload. Success needs IsSuccess and a
        /// Message equal to "True", ignoring case. A warning puts the id in the set that the caller
        /// removes from the queue; any other outcome leaves it queued for a retry.
        /// </summary>
        private async Task TryUploadNonBackground(Object context, Action<Action> dispatch, List<Guid> successfullItems, HashSet<Guid> failedItems, ImageUploadRequest queueItem, Invoice invoice)
        {
            queueItem.InBackgroundUpload = false;
            var uploadResult = await this.TryAddInvoiceFromImageFile(invoice, queueItem.GpsData, queueItem.DoSplit, queueItem.IsPaymentOcr, context);
            if (uploadResult.IsSuccess && string.Equals(bool.TrueString, uploadResult.Message, StringComparison.OrdinalIgnoreCase))
            {
                MarkUploadAsSuccessful(dispatch, successfullItems, invoice, queueItem);
            }
            else if (uploadResult.IsWarning)
            {
                failedItems.Add(queueItem.InvoiceId);
            }
        }
        /// <summary>
        /// When offline nothing happens and the item stays queued.
        /// </summary>
        private async Task TryDownload(List<int> successfullItemIndexes, int queueItemPositionInQueue, ImageDownloadRequest queueItem, Invoice invoice)
        {
            if (this.IsOnline())
            {
                queueItem.InBackgroundDownload = false;
                var downloadResult = await this.DownloadInvoiceImageFromServerNonBackground(invoice, false);
                if (downloadResult.IsSuccess)
                {
                    MarkDownloadAsSuccessful(successfullItemIndexes, queueItemPositionInQueue);
                }
            }
        }
        /// <summary>
        /// Sets the flag that ShouldSkipUpload checks, and moves an invoice from Uploading to
        /// Uploaded, persisting the change through UpdateDBObject with the given dispatcher.
        /// </summary>
        private void MarkUploadAsSuccessful(Action<Action> dispatch, List<Guid> successfullItems, Invoice invoice, ImageUploadRequest queueItem)
        {
            queueItem.IsImageUploadedSuccessfully = true;
            successfullItems.Add(invoice.Id);
            if (invoice.State == InvoiceState.Uploading)
            {
                invoice.State = InvoiceState.Uploaded;
                UpdateDBObject(invoice, dispatch);
            }
        }
        private void MarkDownloadAsSuccessful(List<int> successfullItemIndexes, int queueItemPositionInQueue)
        {
            // Prepending keeps the indexes in descending order for the RemoveAt loop in
            // DownloadPendingPicturesUnderLock.
            successfullItemIndexes.Insert(0, queueItemPositionInQueue);
        }
        /// <summary>
        /// Keyed by invoice id, so queueing again replaces the earlier request and resets its
        /// background and success flags.
        /// </summary>
        public void QueueImageForUpload(Guid invoiceId, GpsData gpsData, bool doOcr, bool? doSplit = null, bool? isPaymentOcr = null)
        {
            var queue = this.GetImageUploadQueue();

            lock (queue)
            {
                queue[invoiceId] = new ImageUploadRequest() { InvoiceId = invoiceId, GpsData = gpsData, DoOcr = doOcr, IsPaymentOcr = isPaymentOcr, DoSplit = doSplit };
                this.SetImageUploadQueue(queue);
            }
        }
        public void QueueAttachedFileForUpload(Guid invoiceId, string fileName, PhotoSource photoSource, bool isEncrypted)
        {
            var queue = this.GetAttachedFilesUploadQueue();

            lock (queue)
            {
                if (!queue.ContainsKey(invoiceId))
                    queue[invoiceId] = new HashSet<AttachedFileUploadRequest>();
                // A fresh LocalFileId is generated on every call, even for a file name that is
                // already queued.
                queue[invoiceId].Add(new AttachedFileUploadRequest() { InvoiceId = invoiceId, FileName = fileName, LocalFileId = Guid.NewGuid(), PhotoSource = photoSource, IsEncrypted = isEncrypted });
                this.SetAttachedFileUploadQueue(queue);
            }
        }

        /// <summary>
        /// Writes to the separate "new images" queue rather than the download queue read above; an
        /// id already present keeps its first request.
        /// </summary>
        public void QueueImageForDownload(Guid invoiceId)
        {
            var queue = this.GetNewImagesToAddInDownLoadQueue();

            if (!queue.TryGetValue(invoiceId, out var _))
            {
                queue.Add(invoiceId, new ImageDownloadRequest { InvoiceId = invoiceId });
                this.SetNewImagesToAddInDownLoadQueue(queue);
            }
        }
        /// <summary>
        /// Newest DateCreation first. Requests whose invoice is missing from ExtendedInvoices sort
        /// with a null key, which the default comparer puts below every date, so they come last.
        /// Returns null when there is no download queue.
        /// </summary>
        public List<ImageDownloadRequest> GetSortedImageDownloadQueue()
        {
            return this.GetImageDownloadQueue()?
                .Values?
                .Distinct()
                .OrderByDescending(queuedItem => ExtendedInvoices?.FirstOrDefault(i => i.Id == queuedItem.InvoiceId)?.DateCreation)
                .ToList();
        }

        /// <summary>
        /// The PDF path saves the stream as "&lt;id&gt;.pdf" in a downloads folder. The image path
        /// asks for a non-image file when the invoice lacks a photo that is an image. There, a null
        /// stream counts as success, and a false result from AddImage gives the "NullStream"
        /// warning.
        /// </summary>
        public async Task<ValidationResult> DownloadInvoiceImageFromServerNonBackground(Invoice invoice, bool isPDF = false)
        {
            AppCenterTrackEvent("DownloadInvoiceImageFromServerNonBackground", new Dictionary<string, string> { { "invoiceId", invoice != null ? invoice.Id.ToString() : "Null" } });
            if (invoice == null)
                return ValidationResult.Warning("NullInvoice");
            if (isPDF)
            {
                using (var serviceStream = await this.Service.GetImage(this.User.UserToken, invoice.Id, false))
                {
                    if (serviceStream == null)
                    {
                        return ValidationResult.Warning("NullStream");
                    }
                    await localDb.SaveAndGetFileDestination(string.Join(".", invoice.Id, "pdf"), serviceStream, "BrateraDownloads", false);
                    return ValidationResult.Success("");
                }
            }
            else
            {
                using (var serviceStream = await this.Service.GetImage(this.User.UserToken, invoice.Id, !invoice.HasPhotoAndIsImage(), isForTranslation: false))
                {
                    if (serviceStream == null)
                        return ValidationResult.Success("");
                    var imageAdded = await localDb.AddImage(invoice.Id, serviceStream);
                    if (imageAdded)
                    {
                        return ValidationResult.Success("");
                    }
                    return ValidationResult.Warning("NullStream");
                }
            }
        }

        /// <summary>
        /// IsReadLockHeld and IsWriteLockHeld refer to the calling thread, so a thread that already
        /// holds either lock does not enter again. The 300 ms TryEnterReadLock result is ignored,
        /// so the caller goes on even after a timeout. If entering throws, a fresh lock replaces
        /// the stored one, and finally stores whichever lock is current.
        /// </summary>
        public void AquireReaderLockForFileStorage(string fileName)
        {
            fileAccessSemaphoreLockDict.TryGetValue(fileName, out var semaphoreLock);

            if (semaphoreLock == null)
            {
                semaphoreLock = new ReaderWriterLockSlim();
            }
            try
            {
                if (!semaphoreLock.IsWriteLockHeld && !semaphoreLock.IsReadLockHeld)
                {
                    semaphoreLock.TryEnterReadLock(300);
                }
            }
            catch (Exception)
            {
                semaphoreLock = new ReaderWriterLockSlim();
            }
            finally
            {
                fileAccessSemaphoreLockDict.AddOrUpdate(fileName, semaphoreLock);
            }
        }
        /// <summary>
        /// Exits only a read lock held by this thread. If the thread holds none, or exiting throws,
        /// the stored lock is replaced by a new one, which drops any state other threads had on the
        /// old one.
        /// </summary>
        public void ReleaseReaderLockForFileStorage(string fileName)
        {
            fileAccessSemaphoreLockDict.TryGetValue(fileName, out var semaphoreLock);

            if (semaphoreLock == null)
            {
                semaphoreLock = new ReaderWriterLockSlim();
            }
            else
            {
                try
                {
                    if (semaphoreLock.IsReadLockHeld)
                    {
                        semaphoreLock.ExitReadLock();
                    }
                    else
                    {
                        semaphoreLock = new ReaderWriterLockSlim();
                    }
                }
                catch (Exception)
                {
                    semaphoreLock = new ReaderWriterLockSlim();
                }
            }

            fileAccessSemaphoreLockDict.AddOrUpdate(fileName, semaphoreLock);
        }
        /// <summary>
        /// Writer form of the reader acquire: skipped when this thread holds either lock, a 300 ms
        /// attempt whose result is ignored, and a fresh lock after an exception.
        /// </summary>
        public void AquireWriterLockForFileStorage(string fileName)
        {
            fileAccessSemaphoreLockDict.TryGetValue(fileName, out var semaphoreLock);

            if (semaphoreLock == null)
            {
                semaphoreLock = new ReaderWriterLockSlim();
            }

            try
            {
                if (!semaphoreLock.IsReadLockHeld && !semaphoreLock.IsWriteLockHeld)
                {
                    semaphoreLock.TryEnterWriteLock(300);
                }
            }
            catch (Exception)
            {
                semaphoreLock = new ReaderWriterLockSlim();
            }
            finally
            {
                fileAccessSemaphoreLockDict.AddOrUpdate(fileName, semaphoreLock);
            }
        }
        /// <summary>
        /// Exits a write lock held by this thread; otherwise stores a new lock. There is no catch
        /// here, so an exception from ExitWriteLock reaches the caller and AddOrUpdate is not run.
        /// </summary>
        public void ReleaseWriterLockForFileStorage(string fileName)
        {
            fileAccessSemaphoreLockDict.TryGetValue(fileName, out var semaphoreLock);

            if (semaphoreLock == null)
            {
                semaphoreLock = new ReaderWriterLockSlim();
            }
            else
            {
                if (semaphoreLock.IsWriteLockHeld)
                {
                    semaphoreLock.ExitWriteLock();
                }
                else
                {
                    semaphoreLock = new ReaderWriterLockSlim();
                }
            }
            fileAccessSemaphoreLockDict.AddOrUpdate(fileName, semaphoreLock);
        }
        /// <summary>
        /// The file name puts the user's language right after the id, for example
        /// "&lt;id&gt;fr.pdf", so each language keeps its own copy.
        /// </summary>
        public async Task<ValidationResult> DownloadTranslatedInvoicePDFFromServerNonBackground(Guid invoiceId)
        {
            using (var serviceStream = await this.Service.GetImage(this.User.UserToken, invoiceId, false, isForTranslation: true))
            {
                if (serviceStream == null)
                {
                    return ValidationResult.Warning("NullStream");
                }
                await localDb.SaveAndGetFileDestination(string.Join(".", invoiceId.ToString() + this.User.Language, "pdf"), serviceStream, "BrateraDownloads", false);
                return ValidationResult.Success("");
            }
        }
    }
}
