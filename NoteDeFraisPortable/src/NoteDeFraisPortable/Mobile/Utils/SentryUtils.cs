/*
 * Ties a Sentry span to a start and dispose pair. The base class holds the operation, the
 * description and the parent transaction. The subclass opens a child span in StartItem and
 * finishes it in DisposeItem, so StartItem must run first.
 */
using Sentry;

namespace NoteDeFraisPortable.Mobile.Utils
{
    public class DisposableSentrySpan : DisposableSentryItem
    {
        public DisposableSentrySpan(string operation, string description, ITransactionTracer transaction) : base(operation, description)
        {
            Transaction = transaction;
        }

        public override void StartItem()
        {
            // With no transaction, no span is created, and DisposeItem then does nothing.
            if (Transaction != null)
            {
                span = Transaction.StartChild(operation, description);
            }
        }

        public override void DisposeItem()
        {
            // Skips a span that was never started or is already finished, so a second DisposeItem
            // call finishes nothing more.
            if (span != null && !span.IsFinished)
            {
                span.Finish();
            }
        }
    }

    public abstract class DisposableSentryItem
    {
        public ITransactionTracer Transaction { get; set; }
        protected ISpan span;
        protected string operation;
        protected string description;

        protected DisposableSentryItem(string operation, string description)
        {
            this.operation = operation;
            this.description = description;
        }

        public abstract void StartItem();

        public abstract void DisposeItem();
    }
}
