/*
 * Wraps a DisposableSentryItem in an IDisposable so that a using block brackets a Sentry action.
 * The constructor starts the item at once, and Dispose tells the item to dispose itself.
 * GetTransaction exposes the item's transaction in between.
 */
using Sentry;
using System;

namespace NoteDeFraisPortable.Mobile.Utils
{
    internal class SentryActionHandler : IDisposable
    {
        private readonly DisposableSentryItem sentryDisposableItem;

        public ITransactionTracer GetTransaction()
        {
            return this.sentryDisposableItem.Transaction;
        }

        public SentryActionHandler(DisposableSentryItem item)
        {
            sentryDisposableItem = item;
            // Starting here makes the item active as soon as the handler exists, with no separate
            // start call.
            StartSentryAction();
        }

        private void StartSentryAction()
        {
            sentryDisposableItem.StartItem();
        }

        private void StopSentryAction()
        {
            if (sentryDisposableItem == null){
                return;
            }
            sentryDisposableItem.DisposeItem();

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path stops the action; with disposing false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopSentryAction();
            }
        }

    }
}
