/*
 * Synchronizes the local expense database with the server, one Sync call at a time. Sync first
 * checks initialization, the sync semaphore, the network and the login. It then builds a SyncInput
 * from local records whose SyncState marks them as new or deleted (FillSyncInput) and calls the
 * server in a loop while no result came back or the result reports more data, passing each
 * returned sync token on to the next call. Each server call goes through TryGetSyncResult, which
 * downloads raw bytes, deserializes them with bounded retries and hands the result to
 * ProcessSyncResult, which may wipe and recreate the local database on a full sync. The shared
 * fields isDbDirty and lastSyncDate drive ShouldSync, and UI work is queued through Execute with
 * the caller's dispatch delegate.
 */
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service.Client;
using Microsoft.AppCenter.Crashes;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.SyncObject;
using NoteDeFraisPortable.WebService;
using Sentry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Sync datas.
        /// </summary>
        /// <param name="uiContext">UI context.</param>
        /// <param name="sendEmail">Send email to the user.</param>
        public async Task<bool> Sync(Action<Action> dispatch, object uiContext = null, bool sendEmail = false, string versionNameOverride = null, bool forceSync = true, bool isFirstSync = false)
        {
            // Returns false without touching the semaphore when the view model is not ready,
            // recording in ShouldSyncAfterViewModelInitialization that a sync was requested.
            if (!IsViewModelInitialized)
            {
                Logger.Trace($"############ SYNC: VIEWMODEL NOT INITIALIZED", withOutSentry: true);
                ShouldSyncAfterViewModelInitialization = true;
                return false;
            }

            // These values outlive the try block so the code after the using block can act on the
            // last server result and logout flag.
            bool shouldForceLogout = false;
            SyncResult syncResult = null;
            Guid? syncCorrelationId = null;

            // Waits at most 100 ms for the sync semaphore; a concurrent caller gives up with false
            // instead of queuing behind the running sync.
            if (!await SyncSemaphoreSlim.WaitAsync(100))
            {
                Logger.Trace($"############ SYNC: ANOTHER SYNC TASK IS IN PROGRESS", withOutSentry: true);
                return false;
            }

            // The delayed indicator task and the watcher callback both read
            // canDisplaySyncIndicator across all loop iterations; once the first server call ends
            // and clears it, neither the indicator nor the long-wait event is raised again during
            // this sync.
            Task syncIndicationTask = null;
            var canDisplaySyncIndicator = true;
            var sentryOp = Constants.SentryOperationsDict[Constants.SentryOperationIds.SyncTransaction];
            // The Sentry transaction spans login, the server loop and the uploads; early returns
            // inside the try still dispose it and pass through the finally that releases the
            // semaphore, but they skip the UI notifications after this block.
            using (var syncTransaction = new Mobile.Utils.SentryActionHandler(new Mobile.Utils.DisposableSentyTransaction(sentryOp.opName, sentryOp.desc)))
            {
                try
                {
                    Logger.Trace($"############ SYNC::GRANTED", withOutSentry: true);
                    // Without a connection the method returns false before any login, server call
                    // or upload.
                    if (Device.GetIsNetworkConnectionAvailable(Device.ApplicationContext))
                    {
                        // An expired token triggers a login attempt first; the handled failure
                        // states show a logout message through dispatch and return false.
                        if (IsTokenExpired)
                        {
                            var result = await TryLogin(false, sendEmail);
                            if (result.State == TryLoginResultState.NotPaid)
                            {
                                LogoutMessage(uiContext, dispatch, "login.error.notPaidTitle", "login.error.notPaidMessage");
                                return false;
                            }

                            if (result.State == TryLoginResultState.Failure || result.State == TryLoginResultState.NoCredentialsAvailable)
                            {
                                LogoutMessage(uiContext, dispatch, "login.error.failureTitle", result.Message);
                                return false;
                            }

                            if (result.State == TryLoginResultState.NotAllowedToUseApp)
                            {
                                LogoutMessage(uiContext, dispatch, "sync.useNewApp.title", "sync.useNewApp.message");
                                return false;
                            }
                        }

                        // Checked again because a login ending in a state not handled above may
                        // still leave the token expired, in which case nothing is sent.
                        if (IsTokenExpired)
                        {
                            Logger.Trace("############ SYNC::SKIPPED - Login failed");
                            return false;
                        }

                        var syncInput = new SyncInput(10);
                        // forceSync defaults to true, so ShouldSync only decides for callers
                        // passing false; when neither holds, the server loop is skipped but the
                        // pending uploads below still run.
                        var shouldSync = forceSync || ShouldSync();
                        if (shouldSync)
                        {
                            string syncToken;
                            sentryOp = Constants.SentryOperationsDict[Constants.SentryOperationIds.LoadDataBaseSpan];
                            using (var loadDatabaseSpan = new Mobile.Utils.SentryActionHandler(new Mobile.Utils.DisposableSentrySpan(sentryOp.opName, sentryOp.desc, syncTransaction.GetTransaction())))
                            {
                                Logger.Trace("Starting Sync");

                                //Filling the Invoices/Mission/PaymentInstrument
                                List<Invoice> invoicesNotSynced;
                                List<Mission> missionsNotSynced;
                                List<PaymentInstrument> paymentInstrumentsNotSynced;
                                List<Vehicle> vehiclesNotSynced;
                                List<Contact> contactsNotSynced;
                                List<ContactCompany> contactCompaniesNotSynced;
                                List<InvoiceTransaction> invoiceTransactionsNotSynced;

                                // When isDbDirty is set, every record of each type is read back
                                // and FillSyncInput keeps only the pending ones; otherwise empty
                                // lists are passed, nothing is sent up and the call only pulls
                                // server changes.
                                if (isDbDirty)
                                {
                                    invoicesNotSynced = localDb.GetInvoices();
                                    missionsNotSynced = localDb.GetMissions();
                                    paymentInstrumentsNotSynced = localDb.GetPaymentInstruments();
                                    vehiclesNotSynced = localDb.GetVehicles();
                                    // With online-only contacts the list is null, which
                                    // FillSyncInput skips, so no contact changes are sent.
                                    contactsNotSynced = CompanySettings.HasOnlineContactsOnly() ? null : localDb.GetContacts(false, true);
                                    contactCompaniesNotSynced = localDb.GetContactCompanies(false, true);
                                    invoiceTransactionsNotSynced = localDb.GetInvoiceTransactions();

                                    // Cleared before the server is reached, so a failure later
                                    // must set it again for these changes to be resent; the
                                    // BrateraClientException handler and the outer catch both do.
                                    isDbDirty = false;
                                }
                                else
                                {
                                    invoicesNotSynced = new List<Invoice>();
                                    missionsNotSynced = new List<Mission>();
                                    paymentInstrumentsNotSynced = new List<PaymentInstrument>();
                                    vehiclesNotSynced = new List<Vehicle>();
                                    contactsNotSynced = new List<Contact>();
                                    contactCompaniesNotSynced = new List<ContactCompany>();
                                    invoiceTransactionsNotSynced = new List<InvoiceTransaction>();
                                }

                                FillSyncInput(syncInput, invoicesNotSynced, missionsNotSynced, paymentInstrumentsNotSynced, vehiclesNotSynced, contactsNotSynced, contactCompaniesNotSynced, invoiceTransactionsNotSynced);
                            }

                            // Counts the changes actually placed in the input after filtering;
                            // e.g. 2 new invoices and 1 deleted vehicle give 3.
                            CountSyncChangesSentUp = (syncInput.Invoices == null ? 0 : syncInput.Invoices.Count)
                                                          + (syncInput.Missions == null ? 0 : syncInput.Missions.Count)
                                                          + (syncInput.PaymentInstruments == null ? 0 : syncInput.PaymentInstruments.Count)
                                                          + (syncInput.Vehicles == null ? 0 : syncInput.Vehicles.Count)
                                                          + (syncInput.Contacts == null ? 0 : syncInput.Contacts.Count)
                                                          + (syncInput.ContactCompanies == null ? 0 : syncInput.ContactCompanies.Count)
                                                          + (syncInput.InvoiceTransactions == null ? 0 : syncInput.InvoiceTransactions.Count);

                            // Bounds consecutive failed attempts: it is reset to 1 after every
                            // call that ends without BrateraClientException and incremented after
                            // each iteration, so three such failures in a row (1, 2, 3, then 4)
                            // end the loop.
                            var tryCount = 1;

                            // The stored sync token is sent with each call, replaced by each
                            // result's LastSyncVersion and written back after the loop.
                            syncToken = Device.GetSetting(SyncDateSettingKey);
                            var lastKnownCompanyIdStr = Device.GetSetting(LastKnownCompanyIdkey);

                            // An empty or unparsable stored company id leaves LastKnownCompanyId
                            // unset.
                            if (!string.IsNullOrWhiteSpace(lastKnownCompanyIdStr)
                                && Guid.TryParse(lastKnownCompanyIdStr, out Guid lastKnownCompanyId))
                            {
                                syncInput.LastKnownCompanyId = lastKnownCompanyId;
                            }

                            Logger.Trace("SyncInput : " + syncInput.ToSerializedString());

                            //Loop while SyncResult.HasMoreData
                            do
                            {
                                syncResult = null;
                                // A new correlation id per server call ties the SyncStarted log,
                                // the request and any crash report to that one attempt.
                                syncCorrelationId = Guid.NewGuid();
                                var isSyncIndicatorDisplayed = false;

                                Logger.LogSyncEvent("SyncStarted", isFirstSync, syncInput, syncToken, syncCorrelationId);

                                // The watcher callback passes a heartbeat to
                                // TrackSyncEventOnceByHour and, the first time it runs in this
                                // iteration while the indicator may still appear, tracks a
                                // long-wait event; its ExtraData also gathers the payload size and
                                // client errors.
                                using (var syncWatcher = new Watcher((eventName, extraData) =>
                                {
                                    TrackSyncEventOnceByHour("SyncHeartbeat", extraData);

                                    // We might display the sync indicator while the user doesn't use the app
                                    // We don't want to track that event
                                    if (canDisplaySyncIndicator && !isSyncIndicatorDisplayed)
                                    {
                                        Device.AppCenterTrackEvent("LongSyncForcesUserToWait", extraData);
                                        isSyncIndicatorDisplayed = true;
                                    }
                                }))
                                {
                                    try
                                    {
                                        Logger.Trace("Calling Sync API with SyncCorrelationId : " + syncCorrelationId + " ");

                                        // On non-first syncs a task waits 5 seconds and then shows
                                        // the sync indicator only if the server call has not yet
                                        // finished and cleared canDisplaySyncIndicator; each
                                        // iteration starts its own task.
                                        if (!isFirstSync)
                                            syncIndicationTask = Task.Run(async () => { await Task.Delay(5000); }).ContinueWith((task) =>
                                            {
                                                if (canDisplaySyncIndicator) DisplaySyncIndicator(dispatch);
                                            });

                                        // Deserialization and local processing of the result both
                                        // complete inside this call, so by the next line the
                                        // server data have already been applied.
                                        var syncResultValues = await TryGetSyncResult(dispatch, uiContext, versionNameOverride, syncInput, syncCorrelationId, syncTransaction, tryCount, syncToken, syncWatcher);

                                        syncResult = syncResultValues.syncResult;
                                        shouldForceLogout = syncResultValues.shouldForceLogout;
                                        // A null result keeps the previous token, so the next
                                        // iteration and the saved setting keep their position.
                                        syncToken = syncResult?.LastSyncVersion ?? syncToken;
                                        // Later iterations therefore pass null as the input to
                                        // SyncRaw.
                                        syncInput = null; //resend full data if we have to issue another sync
                                        tryCount = 1;
                                    }
                                    catch (BrateraClientException ex)
                                    {
                                        // Marks the database dirty so the next sync reloads and
                                        // resends every pending record, as the input may not have
                                        // reached the server; exceptions of other types skip this
                                        // handler and end the whole sync in the outer catch.
                                        isDbDirty = true;

                                        if (!ex.CanRetry)
                                        {
                                            Logger.Trace("Exception: " + ex.Message + " " + ex.StackTrace);
                                        }

                                        // Stores the error type and message in the watcher data,
                                        // which TryGetSyncResult includes in its failure event.
                                        syncWatcher.ExtraData.AddOrUpdate("BrateraClientException", ex.GetType().FullName + ": " + ex.Message);

                                        LastSuccessfulLogin = null; //force relogin
                                    }
                                    finally
                                    {
                                        //prevent dialog to be displayed aftewards
                                        canDisplaySyncIndicator = false;
                                        // Once the indicator task has finished, the last-sync
                                        // display is queued through dispatch; when no task was
                                        // started, as on a first sync, nothing is scheduled.
                                        syncIndicationTask?.ContinueWith(_ => DisplayLastSync(dispatch));
                                    }
                                }

                                tryCount++;
                            }
                            // Repeats while no result was obtained or the server reports more
                            // data, within the tryCount limit.
                            while ((syncResult == null || syncResult.HasMoreData)
                            && tryCount <= 3);

                            // Runs whenever the loop ends, even after failed attempts, so a
                            // non-forced sync waits 180 seconds; the token saved is the last one
                            // received.
                            lastSyncDate = DateTime.UtcNow;
                            Device.SetSetting(SyncDateSettingKey, syncToken);
                            if (syncResult != null)
                            {
                                // A result without a company id clears the stored id.
                                Device.SetSetting(LastKnownCompanyIdkey, (syncResult.Company_Id.HasValue ? syncResult.Company_Id.ToString() : null));
                            }
                        }

                        //Even if the synchronise failed we upload the Attached file and the picture
                        await UploadPendingPicturesUnderLock(uiContext, dispatch);
                        // These uploads run whenever the network check passed, including when
                        // ShouldSync skipped the server loop.
                        await UploadingPendingAttachedFilesUnderLock();

                        //Refresh UI
                        Execute(() => RecountUnsyncedItems(), dispatch);
                    }
                    else
                    {
                        Logger.Trace("############ SYNC::SKIPPED - No network connectivity");
                        return false;
                    }

                    Logger.Trace("############ SYNC::ENDING");
                }
                catch (Exception e)
                {
                    // Any exception not handled inside the loop, whether from login, reading the
                    // database, processing or uploads, ends the sync with false; the report
                    // carries the last attempt's correlation id and the result's chunked logs.
                    Logger.Trace("############ SYNC::Exception: " + e.Message + " " + e.StackTrace);
                    // Forces the next sync to reload and resend all pending local records.
                    isDbDirty = true;
                    AppCenterReportException(e, new Dictionary<string, string>{
                        {"SyncCorrelationId", syncCorrelationId?.ToString() ?? "Null" },
                        {"SyncResult", syncResult != null ? string.Join(string.Empty, syncResult.GetChunkedLogs().ToArray()) : "Null" }
                    });
                    return false;
                }
                finally
                {
                    // Releases only when the count is 0, meaning the slot taken above is still
                    // held; otherwise it logs instead of releasing twice.
                    if (SyncSemaphoreSlim != null && SyncSemaphoreSlim.CurrentCount == 0)
                    {
                        SyncSemaphoreSlim.Release();
                    }
                    else
                    {
                        Logger.Trace("SyncSemaphoreSlim already released");
                    }
                }
            }

            // Runs only when the try block completed without returning, and after the semaphore is
            // released; a null CanUseApp triggers nothing.
            if (syncResult?.CanUseApp != null && !syncResult.CanUseApp.Value)
            {
                Execute(() => NotifyCanUseAppValueChanges(), dispatch);
            }

            if (shouldForceLogout)
            {
                // Queued when the last server result asked for a forced logout.
                Execute(() => received401(), dispatch);
            }

            // Picture download is queued on every completed sync, even when the server loop was
            // skipped.
            Execute(LockAndDownloadPendingPictures, dispatch);

            // True means the flow completed, not that data reached the server; it is also returned
            // after every server attempt failed with BrateraClientException.
            return true;
        }

        /// <summary>
        /// Tries to get the synchronization result from the server
        /// </summary>
        /// <returns> The syncresult itself and shouldforlogout flag.</returns>
        /// <param name="dispatch">Dispatch.</param>
        /// <param name="uiContext">UiContext.</param>
        /// <param name="versionNameOverride">VersionName override.</param>
        /// <param name="syncInput">Sync input.</param>
        /// <param name="syncCorrelationId">Sync correlationId.</param>
        /// <param name="syncTransaction">Sync Transaction .</param>
        /// <param name="tryCount">Try count.</param>
        /// <param name="syncToken">Sync token.</param>
        /// <param name="syncWatcher">Sync watcher.</param>
        private async Task<(SyncResult syncResult, bool shouldForceLogout)> TryGetSyncResult(Action<Action> dispatch, object uiContext, string versionNameOverride, SyncInput syncInput, Guid? syncCorrelationId, Mobile.Utils.SentryActionHandler syncTransaction, int tryCount, string syncToken, Watcher syncWatcher)
        {
            // Sends one sync request and turns the reply into a SyncResult; a null or empty reply
            // yields (null, false) with no processing. On a JSON read error it calls itself with
            // tryCount incremented, and because tryCount is a value parameter the caller's counter
            // is unaffected. Starting at 1, failures at 1 and 2 each cause a new request, and a
            // failure at 3 is reported and leaves syncResult null; starting at 3, only one request
            // is made.
            byte[] syncResultByteArray;
            var shouldForceLogout = false;
            SyncResult syncResult = null;
            var sentrySendSyncCallspanOp = Constants.SentryOperationsDict[Constants.SentryOperationIds.SendSyncCallSpan];
            using (var syncCallSpan = new Mobile.Utils.SentryActionHandler(new Mobile.Utils.DisposableSentrySpan(sentrySendSyncCallspanOp.opName, sentrySendSyncCallspanOp.desc, syncTransaction.GetTransaction())))
            {
                // Sends the user's token and the current sync token; versionNameOverride replaces
                // VersionName when given. The span ends here, so it measures the network call
                // alone.
                syncResultByteArray = await Service.SyncRaw(
                                        User.UserToken,
                                        syncToken,
                                        versionNameOverride ?? VersionName,
                                        syncInput,
                                        correlationId: syncCorrelationId);
            }

            // The null-conditional makes a null reply fail this test like an empty one.
            if (syncResultByteArray?.Length > 0)
            {
                var sentryProcessresultOp = Constants.SentryOperationsDict[Constants.SentryOperationIds.ProcessSyncResultSpan];
                // The span description gets the byte length appended to it.
                using (var syncDesrializationSpan = new Mobile.Utils.SentryActionHandler(new Mobile.Utils.DisposableSentrySpan(sentryProcessresultOp.opName, sentryProcessresultOp.desc + syncResultByteArray.Length, syncTransaction.GetTransaction())))
                {
                    // Integer division, so 2,047 bytes is reported as 1 KB and anything under
                    // 1,024 bytes as 0.
                    var syncResultSizeInKb = syncResultByteArray.Length / 1024;

                    // we create this event to know if the sync result deserialization failed on all type of devices
                    syncWatcher.ExtraData.AddOrUpdate("SyncResultSizeInKB", syncResultSizeInKb.ToString(CultureInfo.InvariantCulture));

                    // Binary decoding runs on a thread-pool task rather than on the calling
                    // thread.
                    try
                    {
                        // we try to convert from Byte to Syncresult, if we catch an exception we give another try

                        syncResult = await Task
                            .Run(
                                () => syncResultByteArray.FromBinary<SyncResult>()
                            );
                    }
                    catch (Newtonsoft.Json.JsonReaderException)
                    {
                        if (tryCount < 3)
                        {
                            tryCount++;
                            // Repeats the whole server request, not only the decoding, with the
                            // same correlation id and sync token; the recursive call's result and
                            // flag are returned directly, skipping the processing below for this
                            // failed attempt.
                            return await Task.Run(() => TryGetSyncResult(
                                dispatch, uiContext,
                                versionNameOverride,
                                syncInput, syncCorrelationId,
                                syncTransaction, tryCount,
                                syncToken, syncWatcher
                            ));
                        }
                        else
                        {
                            // After the last attempt the failure is tracked with the watcher data
                            // and try count, and the raw bytes go to Sentry as an attachment;
                            // syncResult stays null and execution continues, while other exception
                            // types propagate to Sync.
                            Current.Device.AppCenterTrackEvent(
                                string.Format("Sync failed - Retrying - syncWatcher : {0} - Try count : {1}",
                                TryJoinString(", ", syncWatcher.ExtraData?.Select(c => c.Key + ":" + c.Value)),
                                    tryCount)
                            );
                            //to get the last broken sync_result and give a try
                            Device.SentryHandler.SentryReportAttachement(syncResultByteArray, "broken sync result.txt");
                            Device.SentryHandler.SentryReportException(new Exception("SYNC:: Exception: Try more than twice"));
                        }
                    }

                    // The flag is taken from the result read in this call, and that result is
                    // then processed here.
                    shouldForceLogout = syncResult != null && syncResult.ShouldForceLogout;

                    // Awaited inside the processing span, so the result is applied locally before
                    // the tuple is returned.
                    await ProcessSyncResult(dispatch, uiContext, syncResult, syncToken, syncTransaction.GetTransaction());
                }
            }

            return (syncResult, shouldForceLogout);
        }

        /// <summary>
        /// When sync result is not null, processes it.
        /// </summary>
        /// <param name="dispatch">Dispatch.</param>
        /// <param name="uiContext">UI context.</param>
        /// <param name="syncResult">Sync result.</param>
        /// <param name="syncToken">Sync token.</param>
        private async Task ProcessSyncResult(Action<Action> dispatch, object uiContext, SyncResult syncResult, string syncToken, ITransactionTracer sentrySyncTransaction)
        {
            // Null results from failed or empty replies are ignored.
            if (syncResult == null)
                return;

            // A full sync replaces local data: collections are reset and the database recreated,
            // but only when categories exist in memory or in the database; on an empty database
            // the reset is skipped.
            if (syncResult.SyncType == SyncType.Full &&
                (Categories != null && Categories.Any() || localDb.HasAtLeastOneCategory()))
            {
                Logger.Trace("Resetting Collections and Recreating LocalDB");

                // Collections are reset before the database is recreated, so no collection keeps
                // items from the database being removed.
                ResetCollections(false);

                localDb.DeleteDataBaseAndRecreate();
            }

            // ProcessResult receives the token that was sent with the request, not the new
            // LastSyncVersion.
            await ProcessResult(syncToken, syncResult, dispatch, sentrySyncTransaction, uiContext);
        }

        /// <summary>
        /// Determines whether this instance should sync.
        /// </summary>
        private bool ShouldSync()
        {
            // Only consulted when forceSync is false; pending local changes always require a sync.
            if (isDbDirty)
                return true;

            // No sync yet, or the last one over 180 seconds ago: e.g. 200 seconds ago returns
            // true, while 120 seconds ago falls through to the invoice check.
            if (!lastSyncDate.HasValue || (DateTime.UtcNow - lastSyncDate.Value).TotalSeconds > 180)
                return true;

            // Invoices still Uploaded or Pending and not marked for deletion keep triggering
            // syncs, so server-side updates to them are fetched.
            var hasNotSyncedValidatedInvoices = ExtendedInvoices.Any(i => (i.State == InvoiceState.Uploaded || i.State == InvoiceState.Pending) && i.SyncState != SyncState.ToDelete); //Pending -> should trigger a sync to fetch the new picture (after recognition) done on server side
            if (hasNotSyncedValidatedInvoices)
                return true;

            // Recent sync, clean database and no waiting invoices: the server loop is skipped.
            return false;
        }

        /// <summary>
        /// Execute the action on provided UI Thread if valid, otherwise inline.
        /// </summary>
        /// <param name="action">Action to execute.</param>
        /// <param name="dispatch">UI thread action to be used.</param>
        private void Execute(Action action, Action<Action> dispatch)
        {
            // Runs the action only through dispatch; with a null dispatch or a null action nothing
            // runs at all. The wrapper lambda means the action is invoked wherever dispatch runs
            // it.
            if (dispatch != null && action != null)
                dispatch(() => action());
        }

        /// <summary>
        /// Fills the sync input using the not yet syncronized object.
        /// </summary>
        /// <param name="syncInput">Sync input to fill.</param>
        /// <param name="invoicesNotSynced">The invoices not synced.</param>
        /// <param name="missionsNotSynced">The mission not synced.</param>
        /// <param name="paymentInstrumentsNotSynced">Payment instruments not synced.</param>
        /// <param name="vehiclesNotSynced">Vehicles not synced.</param>
        /// <param name="contactCompaniesNotSynced">PContactCompanys not synced.</param>
        /// <param name="contactsNotSynced">Contacts not synced.</param>
        /// <param name="invoiceTransactionsNotSynced">Invoice Transactions not synced.</param>
        private void FillSyncInput(SyncInput syncInput,
                                   List<Invoice> invoicesNotSynced,
                                   List<Mission> missionsNotSynced,
                                   List<PaymentInstrument> paymentInstrumentsNotSynced,
                                   List<Vehicle> vehiclesNotSynced,
                                   List<Contact> contactsNotSynced,
                                   List<ContactCompany> contactCompaniesNotSynced,
                                   List<InvoiceTransaction> invoiceTransactionsNotSynced)
        {
            // For each of the seven record types, InLocalOnly records become Add changes and
            // ToDelete records become Delete changes; records in any other state are left out, and
            // a null list is skipped entirely. The collections on syncInput are added to directly,
            // so they must already exist.
            if (invoicesNotSynced != null)
            {
                foreach (var invoice in invoicesNotSynced)
                {
                    if (invoice.SyncState == SyncState.InLocalOnly)
                    {
                        syncInput.Invoices.Add(new SyncInvoice(invoice, ChangeType.Add));
                    }
                    else if (invoice.SyncState == SyncState.ToDelete)
                    {
                        syncInput.Invoices.Add(new SyncInvoice(invoice, ChangeType.Delete));
                    }
                }
            }
            if (missionsNotSynced != null)
            {
                foreach (var mission in missionsNotSynced)
                {
                    if (mission.SyncState == SyncState.InLocalOnly)
                    {
                        syncInput.Missions.Add(new SyncMission(mission, ChangeType.Add));
                    }
                    else if (mission.SyncState == SyncState.ToDelete)
                    {
                        syncInput.Missions.Add(new SyncMission(mission, ChangeType.Delete));
                    }
                }
            }
            if (paymentInstrumentsNotSynced != null)
            {
                foreach (var paymentInstrument in paymentInstrumentsNotSynced)
                {
                    if (paymentInstrument.SyncState == SyncState.InLocalOnly)
                    {
                        syncInput.PaymentInstruments.Add(new SyncPaymentInstrument(paymentInstrument, ChangeType.Add));
                    }
                    else if (paymentInstrument.SyncState == SyncState.ToDelete)
                    {
                        syncInput.PaymentInstruments.Add(new SyncPaymentInstrument(paymentInstrument, ChangeType.Delete));
                    }
                }
            }
            if (vehiclesNotSynced != null)
            {
                foreach (var vehicle in vehiclesNotSynced)
                {
                    if (vehicle.SyncState == SyncState.InLocalOnly)
                    {
                        syncInput.Vehicles.Add(new SyncVehicle(vehicle, ChangeType.Add));
                    }
                    else if (vehicle.SyncState == SyncState.ToDelete)
                    {
                        syncInput.Vehicles.Add(new SyncVehicle(vehicle, ChangeType.Delete));
                    }
                }
            }
            // Null when the company uses online-only contacts, in which case no contact change is
            // sent.
            if (contactsNotSynced != null)
            {
                foreach (var contact in contactsNotSynced)
                {
                    if (contact.SyncState == SyncState.InLocalOnly)
                    {
                        syncInput.Contacts.Add(new SyncContact(contact, ChangeType.Add));
                    }
                    else if (contact.SyncState == SyncState.ToDelete)
                    {
                        syncInput.Contacts.Add(new SyncContact(contact, ChangeType.Delete));
                    }
                }
            }
            if (contactCompaniesNotSynced != null)
            {
                foreach (var contactCompany in contactCompaniesNotSynced)
                {
                    if (contactCompany.SyncState == SyncState.InLocalOnly)
                    {
                        syncInput.ContactCompanies.Add(new SyncContactCompany(contactCompany, ChangeType.Add));
                    }
                    else if (contactCompany.SyncState == SyncState.ToDelete)
                    {
                        syncInput.ContactCompanies.Add(new SyncContactCompany(contactCompany, ChangeType.Delete));
                    }
                }
            }
            // Same filtering as above; the order of each input collection follows the order of the
            // list read from the local database.
            if (invoiceTransactionsNotSynced != null)
            {
                foreach (var invoiceTransaction in invoiceTransactionsNotSynced)
                {
                    if (invoiceTransaction.SyncState == SyncState.InLocalOnly)
                    {
                        syncInput.InvoiceTransactions.Add(new SyncInvoiceTransaction(invoiceTransaction, ChangeType.Add));
                    }
                    else if (invoiceTransaction.SyncState == SyncState.ToDelete)
                    {
                        syncInput.InvoiceTransactions.Add(new SyncInvoiceTransaction(invoiceTransaction, ChangeType.Delete));
                    }
                }
            }
        }
    }
}
