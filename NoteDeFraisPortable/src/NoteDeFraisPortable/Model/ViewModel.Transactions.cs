using System;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Card transactions linked to expenses.
    /// </summary>
    public partial class ViewModel
    {
        public List<Transaction> GetInvoiceTransactions(Guid invoiceId)
        {
            var transactionIds = InvoiceTransactions?.Where(it => it.Invoice_Id == invoiceId).Select(it => it.Transaction_Id).ToList() ?? new List<Guid>();
            return Transactions?.Where(t => transactionIds.Contains(t.Id)).ToList() ?? new List<Transaction>();
        }

        public bool HasPendingTransaction(IEnumerable<Transaction> transactions)
        {
            return transactions?.Any(t => t.PaymentState == PaymentState.Pending) ?? false;
        }

        public bool InvoiceHasPendingTransaction(ExtendedInvoice invoice)
        {
            return invoice != null && HasPendingTransaction(GetInvoiceTransactions(invoice.Id));
        }

        public bool MissionHasPendingTransaction(ExtendedMission mission)
        {
            return mission?.InvoiceList?.Any(InvoiceHasPendingTransaction) ?? false;
        }

        public string TransactionsCountStr(List<Transaction> transactions)
        {
            return TryProcessIntToString(transactions?.Count ?? 0);
        }

        /// <summary>
        /// Priority: the selector's result, then the list already selected, then the invoice's own transactions.
        /// </summary>
        public List<Transaction> GetSelectedTransactions(List<Transaction> transactionsFromSelector, List<Transaction> invoiceTransactions, List<Transaction> selectedTransactions)
        {
            SelectedTransactionsFromXamlForms = null;
            if (transactionsFromSelector != null)
                selectedTransactions = transactionsFromSelector;
            return selectedTransactions ?? invoiceTransactions;
        }

        /// <summary>
        /// When the transactions are all in the selected currency and add up to the invoice total, the tuple is
        /// (true, their total in the user's currency, their total in the local currency); (false, null, null)
        /// otherwise, and null without transactions.
        /// </summary>
        public Tuple<bool?, string, string> CheckTotalMatchingAndGetConvertedValuesFromTransactionsIfNeeded(string invoiceTotalValue, Currency selectedCurrency, List<Transaction> selectedTransactions)
        {
            if (selectedTransactions == null || selectedTransactions.Count == 0)
                return null;

            bool sameCurrency = selectedTransactions.All(t => string.Equals(t.Currency, selectedCurrency?.Symbol, StringComparison.OrdinalIgnoreCase));
            if (!sameCurrency || !TryParseDecimal(invoiceTotalValue, out var total) || selectedTransactions.Sum(t => t.Value) != total
                || selectedTransactions.Any(t => t.ValueInCurrency == null || t.ValueInLocalCurrency == null))
                return new Tuple<bool?, string, string>(false, null, null);

            return new Tuple<bool?, string, string>(true,
                TryProcessDecimalToString(selectedTransactions.Sum(t => t.ValueInCurrency.Value), User?.Currency),
                TryProcessDecimalToString(selectedTransactions.Sum(t => t.ValueInLocalCurrency.Value), User?.GetLocalCurrency()));
        }

        public bool IsTotalMatchingFromTransactionAndCanUpdateValueInCurrency(Tuple<bool?, string, string> tuple, string invoiceTotalValue, Currency selectedCurrency, List<Transaction> selectedTransactions)
        {
            return tuple?.Item1 == true && CanUpdateValueInCurrency(selectedCurrency);
        }

        /// <summary>
        /// Links the invoice to the transactions to assign and unlinks the others. True when one of the
        /// transactions to assign no longer exists (removed meanwhile): nothing is linked then.
        /// </summary>
        private bool AssignAndUnassignTransactions(Invoice invoice, List<Transaction> transactionsToAssign, Action<Action> dispatch)
        {
            if (transactionsToAssign == null)
                return false;

            if (transactionsToAssign.Any(t => Transactions == null || !Transactions.Any(known => known.Id == t.Id)))
                return true;

            var links = InvoiceTransactions?.Where(it => it.Invoice_Id == invoice.Id).ToList() ?? new List<InvoiceTransaction>();
            foreach (var link in links.Where(l => !transactionsToAssign.Any(t => t.Id == l.Transaction_Id)))
            {
                DeleteDBObject(link, dispatch);
            }
            foreach (var transaction in transactionsToAssign.Where(t => !links.Any(l => l.Transaction_Id == t.Id)))
            {
                AddDBObject(new InvoiceTransaction { Id = Guid.NewGuid(), Invoice_Id = invoice.Id, Transaction_Id = transaction.Id }, dispatch);
            }
            return false;
        }
    }
}
