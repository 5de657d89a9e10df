/*
 * Builds the filtered, newest-first lists of missions, invoices, mission orders and vehicles that
 * the view model hands out, and reconciles items and batches local database writes during sync.
 * The list getters read the shared ExtendedMissions and ExtendedInvoices collections, filter them
 * by state and pass them through DoCloneIfNeeded, which removes mission-order entries and throws
 * ArgumentException when asked to clone. GetExtendedRules builds rule wrappers with their tags
 * from localDb and keeps them in extendedRulesCache for later calls made without arguments. During
 * sync, DoProcessListSyncChangesToDb first awaits a per-item hook for every item, then runs the
 * database operation on each one, inside a semaphore-guarded transaction when there are more than
 * five. FirstSync repeats Sync until it reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.Globalization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;
using SQLite.Net;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Bratera.Service.Common.Abstractions;
using Bratera.Foundations.Serialization;
using System.Web;
using Microsoft.AppCenter.Crashes;
using System.Text.Json;
using Bratera.Service.Common.Model;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Returns the missions for one state filter, never Default-type ones, and always calls
        /// DoCloneIfNeeded with false, so this method cannot throw for cloning.
        /// </summary>
        public List<ExtendedMission> GetEditableFilteredMissions(MissionStateFilter missionStateFilter)
        {
            switch (missionStateFilter)
            {
                // Active means State is None.
                case MissionStateFilter.Active:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.None && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), false)
                      .ToList();
                case MissionStateFilter.Closed:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.Closed && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), false)
                      .ToList();
                case MissionStateFilter.Rejected:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.Rejected && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), false)
                      .ToList();
                // A Validated mission that MissionsHelpers.IsInValidationState still flags, given
                // its CurrentValidator_Id, is left to the InValidation case, so these two filters
                // never return the same mission.
                case MissionStateFilter.Validated:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => !MissionsHelpers.IsInValidationState(p.State, p.CurrentValidator_Id) && p.State == MissionState.Validated && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), false)
                      .ToList();
                // State itself is not tested here; the helper alone decides whether the mission is
                // in validation.
                case MissionStateFilter.InValidation:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => MissionsHelpers.IsInValidationState(p.State, p.CurrentValidator_Id) && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), false)
                      .ToList();
            }

            // Any filter value without its own case, Submitted and ValidatedAndExported included,
            // lands here: missions that are not read-only, with no date ordering, unlike the cases
            // above.
            return DoCloneIfNeeded(ExtendedMissions
              .Where(m => !m.IsReadOnly && m.MissionType != MissionType.Default), false)
              .ToList();
        }

        /// <summary>
        /// Lists invoices that could be moved to the given mission: ones already attached to
        /// another mission that is not read-only, newest first.
        /// </summary>
        public List<ExtendedInvoice> GetAssignableInvoices(Mission mission, bool clone = false)
        {
            ThrowIfCloneNotAllowed(clone);

            // These invoices do not go through DoCloneIfNeeded, so mission-order-use invoices are
            // not removed here.
            return
                ExtendedInvoices.Where(i => i.Mission_Id != mission.Id && i.Mission != null && !i.Mission.IsReadOnly)
                    .OrderByDescending(i => i.DateCreation)
                    .ToList();
        }

        /// <summary>
        /// Unlike the filtered getters, this keeps Default-type missions; only MissionOrder-type
        /// missions are dropped.
        /// </summary>
        public List<ExtendedMission> GetSortedMissions(bool clone = false)
        {
            return DoCloneIfNeeded(ExtendedMissions.OrderByDescending(p => p.DateCreation), clone).ToList();
        }

        /// <summary>
        /// Same filters as GetEditableFilteredMissions, plus Submitted and ValidatedAndExported,
        /// and the fallback keeps read-only missions and sorts them.
        /// </summary>
        public List<ExtendedMission> GetFiltredMissions(MissionStateFilter missionStateFilter, bool clone = false)
        {
            switch (missionStateFilter)
            {
                case MissionStateFilter.Active:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.None && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), clone)
                      .ToList();
                case MissionStateFilter.Submitted:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.Submitted && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), clone)
                      .ToList();
                case MissionStateFilter.Closed:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.Closed && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), clone)
                      .ToList();
                case MissionStateFilter.Rejected:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.Rejected && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), clone)
                      .ToList();
                case MissionStateFilter.Validated:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => !MissionsHelpers.IsInValidationState(p.State, p.CurrentValidator_Id) && p.State == MissionState.Validated && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), clone)
                      .ToList();
                case MissionStateFilter.InValidation:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => MissionsHelpers.IsInValidationState(p.State, p.CurrentValidator_Id) && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), clone)
                      .ToList();
                // ValidatedAndExported selects missions whose state is Exported.
                case MissionStateFilter.ValidatedAndExported:
                    return DoCloneIfNeeded(ExtendedMissions
                      .Where(p => p.State == MissionState.Exported && p.MissionType != MissionType.Default)
                      .OrderByDescending(p => p.DateCreation), clone)
                      .ToList();
            }

            return DoCloneIfNeeded(ExtendedMissions
              .Where(p => p.MissionType != MissionType.Default)
              .OrderByDescending(p => p.DateCreation), clone)
              .ToList();
        }

        public List<ExtendedInvoice> GetSortedInvoices(bool hideClosedInvoices, bool clone = false)
        {
            // An invoice with no mission stays in the list, because a null mission state is not
            // equal to Closed.
            if (hideClosedInvoices)
                return DoCloneIfNeeded(ExtendedInvoices.Where(p => p.Mission?.State != MissionState.Closed).OrderByDescending(p => p.DateCreation), clone).ToList();
            else
                return DoCloneIfNeeded(ExtendedInvoices.OrderByDescending(p => p.DateCreation), clone).ToList();
        }

        public List<ExtendedInvoice> GetSortedMissionOrders()
        {
            // Returns null when ExtendedMissionOrders is null; the nullable cast lets null entries
            // sort, and since null compares lowest they end up last in descending order.
            return ExtendedMissionOrders?.OrderByDescending(p => (DateTime?)p?.DateCreation)?.ToList();
        }

        public List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> GetFiltredVehicles(List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> allVehicles, InternalVehicleType filter)
        {
            // When the list is null, empty or the filter is All, the same list instance is
            // returned rather than a copy.
            return !allVehicles.IsNullOrEmpty() && filter != InternalVehicleType.All ? allVehicles.Where(v => v.Item1.InternalVehicleType == filter).ToList() : allVehicles;
        }

        public List<ExtendedInvoice> GetFiltredInvoices(InvoiceStateFilter filterInvoiceState, bool clone = false)
        {
            switch (filterInvoiceState)
            {
                case InvoiceStateFilter.InProgress:
                    // Kept when the invoice is Ready, Uploaded or Uploading, or is Validated with
                    // a mission whose state is None or whose type is Default. For example, a Ready
                    // invoice on a Closed mission is kept, while a Validated invoice on a
                    // Submitted, non-Default mission is dropped.
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => !((i.State != InvoiceState.Validated || i.Mission == null || (i.Mission.State != MissionState.None && i.Mission.MissionType != MissionType.Default)) && (i.State != InvoiceState.Ready && i.State != InvoiceState.Uploaded)) || i.State == InvoiceState.Uploading)
                      .OrderByDescending(i => i.DateCreation.ToUniversalTime()), clone)
                      .ToList();

                case InvoiceStateFilter.Submitted:
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => i?.Mission != null && i.Mission.State == MissionState.Submitted)
                      .OrderByDescending(i => i.DateCreation), clone)
                      .ToList();
                // Also requires IsMissionReadOnly on the invoice in addition to the helper's
                // validation check.
                case InvoiceStateFilter.InValidation:
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => i?.Mission != null && i.IsMissionReadOnly && MissionsHelpers.IsInValidationState(i.Mission.State, i.Mission.CurrentValidator_Id))
                      .OrderByDescending(i => i.DateCreation), clone)
                      .ToList();
                case InvoiceStateFilter.Rejected:
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => i?.Mission != null && i.Mission.State == MissionState.Rejected)
                      .OrderByDescending(i => i.DateCreation), clone)
                      .ToList();
                case InvoiceStateFilter.ValidatedAndExported:
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => i?.Mission != null && i.Mission.State == MissionState.Exported)
                      .OrderByDescending(i => i.DateCreation), clone)
                      .ToList();
                // UnClassified is any invoice whose mission is Default-type, whatever that
                // mission's state.
                case InvoiceStateFilter.UnClassified:
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => i?.Mission != null && i.Mission.MissionType == MissionType.Default)
                      .OrderByDescending(i => i.DateCreation.ToUniversalTime()), clone)
                      .ToList();
                case InvoiceStateFilter.Closed:
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => i?.Mission != null && i.Mission.State == MissionState.Closed)
                      .OrderByDescending(i => i.DateCreation), clone)
                      .ToList();
                // Approved tests only for the Validated mission state; unlike the mission
                // Validated filter, no IsInValidationState check is applied.
                case InvoiceStateFilter.Approved:
                    return DoCloneIfNeeded(ExtendedInvoices
                      .Where(i => i?.Mission != null && i.Mission.State == MissionState.Validated)
                      .OrderByDescending(i => i.DateCreation.ToUniversalTime()), clone)
                      .ToList();
            }

            // Without a matching filter, every invoice is returned except mission-order-use ones,
            // newest first.
            return DoCloneIfNeeded(ExtendedInvoices
              .OrderByDescending(i => i.DateCreation.ToUniversalTime()), clone)
              .ToList();
        }

        /// <summary>
        /// Returns a deferred query that drops invoices where IsMissionOrderUseType is true;
        /// callers materialise it with ToList.
        /// </summary>
        internal static IEnumerable<ExtendedInvoice> DoCloneIfNeeded(IEnumerable<ExtendedInvoice> query, bool clone)
        {
            ThrowIfCloneNotAllowed(clone);

            return clone ? query.Where(i => !i.IsMissionOrderUseType()).Select(i => new ExtendedInvoice(i)) : query.Where(i => !i.IsMissionOrderUseType());
        }

        /// <summary>
        /// Drops MissionOrder-type missions; the result stays a deferred query.
        /// </summary>
        internal static IEnumerable<ExtendedMission> DoCloneIfNeeded(IEnumerable<ExtendedMission> query, bool clone)
        {
            ThrowIfCloneNotAllowed(clone);

            return clone ? query.Where(m => m.MissionType != MissionType.MissionOrder).Select(m => new ExtendedMission(m)) : query.Where(m => m.MissionType != MissionType.MissionOrder);
        }

        /// <summary>
        /// Vehicles are not filtered, only passed through.
        /// </summary>
        internal static IEnumerable<ExtendedVehicle> DoCloneIfNeeded(IEnumerable<ExtendedVehicle> query, bool clone)
        {
            ThrowIfCloneNotAllowed(clone);

            return clone ? query.Select(i => new ExtendedVehicle(i)) : query;
        }

        /// <summary>
        /// Any call with clone set to true throws ArgumentException, so every caller that forwards
        /// its clone argument fails when given true.
        /// </summary>
        private static void ThrowIfCloneNotAllowed(bool clone)
        {
            if (clone)
                throw new ArgumentException("Clone param not allowed if not windows phone");
        }

        /// <summary>
        /// Wraps each active rule with its tags and the user's currency, caching the result for
        /// argument-less calls.
        /// </summary>
        public List<ExtendedRule> GetExtendedRules(List<Rule> rules = null)
        {
            // A null argument returns the cached list as is, so later changes to Rules appear only
            // after the cache is rebuilt.
            if (rules == null && extendedRulesCache != null)
                return extendedRulesCache;

            if (rules == null)
                rules = Rules;

            var result = new List<ExtendedRule>();

            // An empty or null rule list returns a fresh empty list and leaves extendedRulesCache
            // unchanged.
            if (rules.IsNullOrEmpty())
                return result;

            // Includes inactive rules, so their tag assignments are fetched too, in one lookup for
            // all ids.
            var ruleIds = rules.Select(r => r.Id);

            var tagAssignments = localDb.GetTagAssignmentsByElementIds(ruleIds);

            foreach (var rule in rules)
            {
                if (rule.IsActive)
                {
                    // A null assignment set yields no tag ids; otherwise the ids are narrowed to
                    // this rule with GetTagAssignmentsIds.
                    var tagAssignementIds = tagAssignments == null ? new List<Guid>() : GetTagAssignmentsIds(tagAssignments, rule.Id);

                    result.Add(new ExtendedRule(rule, localDb.GetTagsByIds(tagAssignementIds), User.Currency));
                }
            }

            // The cache is replaced even when rules were passed in, so a later null call returns
            // wrappers built from that explicit list.
            extendedRulesCache = result;
            return result;
        }

        /// <summary>
        /// Reconciles photo state when a local invoice is replaced by the server version, mutating
        /// newInvoice before it is stored.
        /// </summary>
        private async Task OnUpdateInvoice(Invoice existingInvoice, Invoice newInvoice)
        {
            Logger.Trace($"OnUpdateInvoice | InvoiceId | {existingInvoice?.Id}", memberName: nameof(OnUpdateInvoice));

            if (newInvoice.HasPhoto)
            {
                // For example, local photo version 2 against server version 3 queues a download;
                // with equal versions the code falls through and keeps the local photo fields.
                if (!existingInvoice.HasPhoto || existingInvoice.PhotoVersion < newInvoice.PhotoVersion)
                {
                    QueueImageForDownload(newInvoice.Id);

                    // Returning here skips the attached-file count and photo-field copy below, so
                    // newInvoice keeps the server's values.
                    return;
                }
            }
            else if (existingInvoice.HasPhoto && !IsInvoiceStreamPendingForUpload(existingInvoice.Id) && existingInvoice.PhotoVersion <= newInvoice.PhotoVersion)
            {
                //Server version is newer than local version
                //We will priorise the server version
                //If it's the own user who has updated its local version, he has to resend it
                await localDb.DeleteImage(existingInvoice.Id);
                return;
            }

            // Files still waiting to upload for this invoice are added to the server's
            // AttachedFilesCount; a null queue entry adds 0.
            var attachedFilesUploadQueue = GetAttachedFilesUploadQueue();

            if (attachedFilesUploadQueue?.ContainsKey(existingInvoice.Id) == true)
            {
                newInvoice.AttachedFilesCount   += attachedFilesUploadQueue[existingInvoice.Id] != null ? attachedFilesUploadQueue[existingInvoice.Id].Count : 0;
                
            }

            // Whatever branch reaches this point, the local photo fields win: a local photo still
            // pending upload, against a server copy without one, stays HasPhoto true at its local
            // version.
            newInvoice.PhotoVersion = existingInvoice.PhotoVersion;
            newInvoice.HasPhoto = existingInvoice.HasPhoto;
        }

        /// <summary>
        /// Removes the invoice's stored image; any exception, including one from a null invoice, is
        /// reported through AppCenterReportExceptionAsEvent and not rethrown.
        /// </summary>
        private async Task OnDeleteInvoice(Invoice invoiceToDelete)
        {
            try
            {
                Logger.Trace($"OnDeleteInvoice | DeletedInvoiceId | {invoiceToDelete?.Id}", memberName: nameof(OnDeleteInvoice));
                if (invoiceToDelete.HasPhoto)
                    await localDb.DeleteImage(invoiceToDelete.Id);
            }
            catch (Exception e)
            {
                AppCenterReportExceptionAsEvent(e);
            }
        }

        /// <summary>
        /// Applies one list of sync changes: onOperation runs for each item in turn first, then
        /// dbOperation runs on every item inside a single batched action.
        /// </summary>
        private async Task DoProcessListSyncChangesToDb<Y>(Action<Action> dispatch, List<Tuple<Action, object>> actionsToExcuteOnUI,  Func<Y, Task> onOperation,
                                                Action<Y, Action<Action>, ILocalDbContext, List<Tuple<Action, object>>, object> dbOperation, object uiContext, ILocalDbContext context, List<Y> items) where Y : class, IWithSyncState
        {
            // All onOperation calls finish before any database write, so dbOperation sees any
            // changes they made to the items.
            if (onOperation != null)
            {
                foreach (var item in items)
                {
                    await onOperation(item);
                }
            }
            var added = 0;

            if (items.Count > 0)
            {
                // The closure receives dispatch, the database context, the shared UI action list
                // and uiContext, so dbOperation can queue UI work while writing.
                Action runDbOperationOnItems = () =>
                    {
                        foreach (var item in items)
                        {
                            dbOperation(item, dispatch, context, actionsToExcuteOnUI, uiContext);
                            added++;
                            // Logs progress once every 1000 items, for example after items 1000
                            // and 2000.
                            if (added % 1000 == 0)
                            {
                                Logger.Trace("Done: " + added.ToString(), memberName: nameof(DoProcessListSyncChangesToDb));
                            }
                        }
                    };

                // More than five items are written in a transaction: six items use one, five are
                // written directly.
                await _runDbOperation(context, runDbOperationOnItems, items.Count > 5);
            }
        }

        /// <summary>
        /// Runs the batch either in a transaction or directly on the caller's context.
        /// </summary>
        private async Task _runDbOperation(ILocalDbContext dbContext, Action runDbOperationOnItems, bool shouldRunInTransaction)
        {
            if (shouldRunInTransaction)
            {
                // The semaphore lets only one transaction run at a time across all callers; the
                // non-transaction path does not take it.
                await _dbTransactionSemaphoreSlim.WaitAsync();
                try
                {
                    dbContext.Sql.RunInTransaction(runDbOperationOnItems);
                }
                finally
                {
                    // Released in finally so a failing transaction does not block later batches.
                    _dbTransactionSemaphoreSlim.Release();
                }
            }
            else
            {
                runDbOperationOnItems();
            }
        }

        /// <summary>
        /// Blocks the first sync until Sync returns true, with no limit on attempts.
        /// </summary>
        public async Task FirstSync(Action<Action> dispatch, Action refreshLabel, object uiContext)
        {
            var syncResponse = false;
            do
            {
            
                    syncResponse = await Sync(dispatch, uiContext, false, null, true, true);
                

                // After each failed attempt the label is refreshed and the loop waits 500 ms
                // before retrying.
                if (!syncResponse)
                {
                    refreshLabel();
                    await Task.Delay(500);
                }
            } while (!syncResponse);
        }

    }
}
