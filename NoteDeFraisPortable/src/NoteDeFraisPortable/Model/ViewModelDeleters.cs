using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bratera.Service.Common;
using System.Collections.Concurrent;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Deleters for the view model are present here
    /// </summary>
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// General deleter for view model
        /// </summary>
        /// <param name="DelegatedUsers"></param>
        /// <param name="delegatedUserId"></param>
        public void DeleteFrom(ObservableCollection<ExtendedDelegatedUser> DelegatedUsers, Guid delegatedUserId)
        {
            ExtendedDelegatedUser user = DelegatedUsers?.FirstOrDefault(elt => elt.Id == delegatedUserId);
            if (user != null)
            {
                DelegatedUsers?.Remove(user);
            }

        }

        /// <summary>
        /// General deleter for SynchroReceiving
        /// </summary>
        public void DeleteFromInvoiceTransactions(Guid invoiceId)
        {
            if (InvoiceTransactions != null)
            {
                InvoiceTransaction it = InvoiceTransactions.FirstOrDefault(elt => elt.Invoice_Id == invoiceId);
                if (it != null)
                    Delete(InvoiceTransactions, it);
            }
        }

        /// <summary>
        /// Removes the transaction from Transactions if it matches the invoice transaction id
        /// </summary>
        public void DeleteOrphanedTransaction(Guid invoiceTransactionId)
        {
            if (InvoiceTransactions != null)
            {
                // Only an invoice transaction no longer linked to an invoice (Guid.Empty) releases
                // its transaction.
                var invoiceTransaction = InvoiceTransactions.FirstOrDefault(elt => elt.Id == invoiceTransactionId && elt.Invoice_Id == default(Guid));
                if (invoiceTransaction != null)
                {
                    var transaction = invoiceTransaction.Transaction;
                    if (transaction != null)
                        Delete(Transactions, transaction);
                }
            }
        }

        /// <summary>
        /// Generic delete
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="toDelete"></param>
        public void Delete<T>(ObservableCollection<T> list, T toDelete)
        {
            // Null list or item is ignored.
            if (list != null && toDelete != null)
                list.Remove(toDelete);
        }

        /// <summary>
        /// helper for UI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="deleteId"></param>
        public void DeleteFrom<T>(IList<T> list, Guid deleteId) where T : class
        {
            if (list == null)
            {
                return;
            }

            // Only the first item found for the id is removed.
            var itemToDelete = list.GetItemFrom(deleteId);

            if (itemToDelete != null)
            {
                list.Remove(itemToDelete);
            }
        }

        /// <summary>
        /// Deletes the specified id ids from target collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="targetCollection">Target collection.</param>
        /// <param name="deleteId">Deleted id.</param>
        private void DeleteFrom<T>(ObservableCollection<T> targetCollection, Guid? deleteId) where T : class
        {
            if (targetCollection == null)
            {
                return;
            }

            T itemToDelete = targetCollection.GetItemFrom(deleteId);

            if (itemToDelete != null)
            {
                targetCollection.Remove(itemToDelete);
            }
        }
    }
}
