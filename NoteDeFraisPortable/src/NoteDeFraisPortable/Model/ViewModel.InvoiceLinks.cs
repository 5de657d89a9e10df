using System;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// What an expense change does to the expense's links: its transactions, the trip holding it, its tags.
    /// </summary>
    public partial class ViewModel
    {
        public bool DoesInvoicesHasTranscations<T>(IList<T> invoices) where T : Invoice
        {
            if (invoices == null || invoices.Count == 0 || InvoiceTransactions == null)
                return false;
            var invoiceIds = new HashSet<Guid>(invoices.Where(i => i != null).Select(i => i.Id));
            return InvoiceTransactions.Any(it => invoiceIds.Contains(it.Invoice_Id));
        }

        /// <summary>
        /// The links of the expense to its transactions are deleted with the expense.
        /// </summary>
        private void DeleteInvoiceTransactionsIfNeeded(Action<Action> dispatch, Guid invoiceId)
        {
            var links = InvoiceTransactions?.Where(it => it.Invoice_Id == invoiceId).ToList();
            if (links == null)
                return;
            foreach (var link in links)
            {
                DeleteDBObject(link, dispatch);
            }
        }

        /// <summary>
        /// The trip is the one holding this subscription expense.
        /// </summary>
        private bool IsRealSubscriptionToUpdate(ExtendedMission mission, IInvoiceBase invoice)
        {
            return mission != null && invoice != null && invoice.IsSubscriptionUseType() && mission.Id == invoice.Mission_Id;
        }

        /// <summary>
        /// None of the trip types has a value of its own bounded in time: every trip's total follows its expenses.
        /// </summary>
        private bool IsPeriodicAndBounded(MissionType missionType)
        {
            return false;
        }

        /// <summary>
        /// The trip's totals are computed again from its expenses, the changed one included.
        /// </summary>
        private void UpdateSubscriptionMissionValue(ExtendedMission mission, IInvoiceBase invoice)
        {
            mission.RecomputeAll();
        }

        /// <summary>
        /// The trips reporting this trip's expenses are computed again.
        /// </summary>
        private void UpdateTravelReportsWithNewSubscriptionValue(ExtendedMission mission)
        {
            foreach (var report in ExtendedMissions.Where(m => m.Id != mission.Id && m.InvoiceList.Any(i => mission.InvoiceList.Any(mi => mi.Id == i.Id))))
            {
                report.RecomputeAll();
            }
        }

        /// <summary>
        /// Tags met for the first time are added to the known tags.
        /// </summary>
        private void IndexTags(IEnumerable<Tag> tags)
        {
            if (tags == null)
                return;
            foreach (var tag in tags.Where(t => t != null && !Tags.Any(known => known.Id == t.Id)))
            {
                Tags.Add(tag);
            }
        }

        /// <summary>
        /// The element's tags become its assigned tags: an assignment is added for each tag not yet assigned to
        /// it and, with removeOthers, the element's other assignments are removed.
        /// </summary>
        private void IndexAssignedTags(IEnumerable<Tag> tags, Guid elementId, bool removeOthers)
        {
            var tagIds = new HashSet<Guid>(tags?.Where(t => t != null).Select(t => t.Id) ?? Enumerable.Empty<Guid>());
            lock (_syncTagAssignmentsLock)
            {
                if (removeOthers)
                    TagAssignments.RemoveAll(ta => ta.TrackedId == elementId && !tagIds.Contains(ta.Tags_Id));
                foreach (var tagId in tagIds.Where(id => !TagAssignments.Any(ta => ta.TrackedId == elementId && ta.Tags_Id == id)))
                {
                    TagAssignments.Add(new TagAssignment { Id = Guid.NewGuid(), TrackedId = elementId, Tags_Id = tagId });
                }
            }
        }
    }
}
