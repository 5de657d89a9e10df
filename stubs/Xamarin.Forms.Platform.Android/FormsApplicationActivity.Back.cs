// Stand-in for Xamarin.Forms.Platform.Android (the package's Android half): the back button on an activity
// that shows a Forms application, as Forms' Android platform handles it: the page on top (the top modal
// page, else the main page) gets it first (a modal page pops, a navigation page pops its stack, a page may
// keep it); when no page takes it, the activity's own back runs.
using System.Linq;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public partial class FormsApplicationActivity
    {
        /// <summary>The Forms application the activity shows (the one LoadApplication was given).</summary>
        public Xamarin.Forms.Application FormsApplication
        {
            get { return application; }
        }

        public override void OnBackPressed()
        {
            var main = application?.MainPage;
            var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
            // Forms schedules what follows a modal pop on the UI thread's synchronization context, which
            // Android's main thread has; this host's caller may have none, so the back runs with a plain one.
            var context = SynchronizationContext.Current;
            if (context == null)
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                if (top != null && top.SendBackButtonPressed())
                    return;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
            base.OnBackPressed();
        }
    }
}
