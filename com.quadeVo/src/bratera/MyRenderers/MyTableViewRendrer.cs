/*
 * Hides the keyboard when a focused row of a TableView is scrolled out of view. The renderer
 * listens to the native list's Recycler event, and for a recycled view that still holds focus it
 * clears the focus and closes the soft input.
 */
using Android.Content;
using Android.Runtime;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace com.quadevo.bratera.MyRenderers
{
	/// <summary>
	/// Fonction pour pouvoir fermer le clavier pour les entries dans la table view
	/// </summary>
    class MyTableViewRendrer : TableViewRenderer
    {
        public MyTableViewRendrer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Removing the handler before adding it keeps a single subscription if the element
                // changes again.
                Control.Recycler -= ClearViewFocus;
                Control.Recycler += ClearViewFocus;
            }
        }

        void ClearViewFocus(object sender, Android.Widget.AbsListView.RecyclerEventArgs args)
        {

            if (args.View.HasFocus)
            {
                args.View.ClearFocus();
                var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)args.View.Context.GetSystemService(Android.Content.Context.InputMethodService);
                // The cast service lookup may give null, hence the conditional call.
                inputMethodManager?.HideSoftInputFromWindow(args.View.WindowToken, 0);
            }
        }
    }
}
