/*
 * Adds a nullable decimal sum and a nullable pending-transaction flag to an identified persistent
 * object.
 */
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Model.DB
{
    public interface IMissionWithSumOfInvoicesTransactions : IWithId, IPersistentObject
    {
        decimal? InvoicesTransactionsSumInCurrency { get; set; }
        bool? HasInvoicesWithPendingTransaction { get; set; }
    }
}
