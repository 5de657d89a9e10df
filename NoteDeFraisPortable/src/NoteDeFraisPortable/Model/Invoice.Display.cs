using System;
using Bratera.Service.Common;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public partial class Invoice
    {
        /// <summary>
        /// A synchronized expense that can no longer be changed: the lists show the server's copy of it.
        /// </summary>
        [Ignore]
        public bool IsSyncedReadOnly => SyncState == SyncState.Sync && IsReadOnly;

        /// <summary>
        /// The period the lists show for the expense (kept from the previous copy of a synchronized read-only one).
        /// </summary>
        [Ignore]
        public DateTime? StartDate { get; set; }

        [Ignore]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// A copy of the expense for display; the copy shares its lists with the original.
        /// </summary>
        public Invoice Clone()
        {
            return ShallowCopy();
        }

        /// <summary>
        /// The kind of expense the "expenses in the future" policy knows it as: per diem, mileage or plain expense;
        /// null for the others (advances, mission orders ...).
        /// </summary>
        public ExpenseInFutureUseTypeEnum? GetInvoiceUseTypeAsExpenseInFutureUseTypeEnum(Category category)
        {
            if (category.IsPerDiem())
                return ExpenseInFutureUseTypeEnum.Perdiem;
            if (category.IsMileage())
                return ExpenseInFutureUseTypeEnum.Mileage;
            return UseType == InvoiceUseType.Invoice ? ExpenseInFutureUseTypeEnum.Invoice : (ExpenseInFutureUseTypeEnum?)null;
        }
    }
}
