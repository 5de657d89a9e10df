/*
 * Starts a Sentry transaction through the current view model's device Sentry handler and finishes
 * it on disposal, as the item a SentryActionHandler drives.
 */
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Mobile.Utils
{
    public class DisposableSentyTransaction : DisposableSentryItem
    {
        public DisposableSentyTransaction(string operation, string description) : base(operation, description)
        {

        }

        public override void StartItem()
        {   
            // If any link of this chain is null, no transaction is started, so DisposeItem may
            // find nothing to finish.
            if (ViewModel.Current != null && ViewModel.Current.Device != null && ViewModel.Current.Device.SentryHandler != null)
            {
                Transaction = ViewModel.Current.Device.SentryHandler.SentryStartTransaction(operation, description);
                ViewModel.Current.Device.SentryHandler.SentryConfigureScoopedTransaction( Transaction);
            }

        }

        public override void DisposeItem()
        {
            if (Transaction != null && !Transaction.IsFinished)
            {
                Transaction.Finish();
            }
        }
    }
}
