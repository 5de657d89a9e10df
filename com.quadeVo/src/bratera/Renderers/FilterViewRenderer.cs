/*
 * Renders a FilterView as a themed Android Spinner whose entries are the view's string items. The
 * spinner's selection stays in step with the view's SelectedIndex in both directions.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using com.quadeVo;
using Xamarin.Forms.Platform.Android;
using XamlForms.Utils.CustomComponents;

namespace com.quadevo.bratera.Renderers
{
    public class FilterViewRenderer : ViewRenderer<FilterView, Spinner>
    {
        public FilterViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<FilterView> e)
        {
            base.OnElementChanged(e);
            // The spinner layout is inflated with the theme applied on every element change, but
            // its spinner is taken only when no live native control exists.
            ViewGroup view = (ViewGroup)((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).InflateAndApplyTheme(Resource.Layout.widget_filter_spinner, Context, null);
            if (Control.IsNullOrDisposed())
            {
                Spinner control = view.FindViewById<Spinner>(Resource.Id.mySpinner);
                // The spinner is detached from the inflated layout first, because an Android view
                // cannot be added elsewhere while it still has a parent.
                control.RemoveFromParent();
                SetNativeControl(control);
            }
            if (e.OldElement != null)
            {
                Control.ItemSelected -= OnItemSelected;
            }
            if (e.NewElement != null)
            {
                var filterView = e.NewElement;

                // ItemsSource must be an IList<string>; simple_blue_spinner draws the closed
                // spinner and spinner_dropdown_item draws the open list.
                var viewAdapter = new ArrayAdapter<string>(Context, Resource.Layout.simple_blue_spinner, (IList<string>)filterView.ItemsSource);
                viewAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
                Control.Adapter = viewAdapter;
                // A value of -1 means no selection, so the spinner is left at its default
                // position.
                if (filterView.SelectedIndex != -1)
                    Control.SetSelection(filterView.SelectedIndex);
                Control.ItemSelected += OnItemSelected;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var filterView = Element;

            if (Control.IsNullOrDisposed())
            {
                return;
            }

            if (e.PropertyName == FilterView.ItemsSourceProperty.PropertyName)
            {
                var viewAdapter = new ArrayAdapter<string>(Context, Resource.Layout.simple_blue_spinner, (IList<string>)filterView.ItemsSource);
                viewAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
                Control.Adapter = viewAdapter;
            }

            // A selection made from code is pushed into the spinner; the user's choice comes back
            // through OnItemSelected.
            if (e.PropertyName == FilterView.SelectedIndexProperty.PropertyName)
                Control.SetSelection(filterView.SelectedIndex);

            base.OnElementPropertyChanged(sender, e);
        }

        private void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var filterView = Element;
            if (filterView != null)
            {
                // SelectedIndex is updated before the view's own OnItemSelected runs.
                filterView.SelectedIndex = e.Position;
                filterView.OnItemSelected(e.Position);
            }

        }
    }
}
