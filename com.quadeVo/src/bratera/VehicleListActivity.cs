/*
 * Lists the user's vehicles with their assignments, filtered by a spinner offering all, personal
 * or professional. The chosen filter is kept in the static ViewModel.SelectedVehicleFilter.
 * ReloadListView rebuilds the sorted full list from the view model, applies the filter, rebinds
 * the spinner and switches between the list and a no-vehicle view. It runs on create, on every
 * start, and on each ModelChanged event while the activity is started. Choosing a filter
 * re-filters the cached full list without reloading. Tapping a non-professional vehicle, the add
 * button or the action-bar item opens AddVehicleActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using com.quadeVo;
using com.quadevo.bratera.CustomWidget.SwipeMenuListView;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.Bratera", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class VehicleListActivity : BaseActivity
    {
        /// <summary>
        /// The filtered subset of the full list. It backs the adapter, and tapped positions index
        /// into it.
        /// </summary>
        List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> myVehiclesWithAssignments;
        /// <summary>
        /// The unfiltered sorted list, recomputed in ReloadListView. Filter changes are derived
        /// from it.
        /// </summary>
        List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> allVehiclesWithAssignments;
        private CustomAdapter<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> customAdapter;
        private SwipeMenuListView listView;

        /// <summary>
        /// Pairs each vehicle type with its localized label. The spinner shows the labels, and a
        /// selection is mapped back to its type by label.
        /// </summary>
        private List<KeyValuePair<InternalVehicleType, string>> vehiculeStateFilters;

        Button buttonNoVehicle;
        Spinner spinnerFilter;

        RelativeLayout noVehicleView;
        LinearLayout emptyFilterView;
        
        ViewGroup rootLayout = null;
        ViewGroup headerListviewInvoice;

        /// <summary>
        /// Passes the localization key of the screen title to the base activity.
        /// </summary>
        public VehicleListActivity() : base("vehicle.liste.title")
        {
            
        }

        /// <summary>
        /// The filter header is rebuilt before the root is restyled, so the new header inside the
        /// list is themed too.
        /// </summary>
        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            RefreshListFilterView();

            rootLayout?.SetFontAndApplyTheme(this);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (shouldRestartApplication)
                return;
            
            // ActionBar.Elevation exists only from Lollipop on, hence the version check.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                this.ActionBar.Elevation = 0;
            }

            // Vehicles are loaded before any view work, and ReloadListView below reads the sorted
            // result.
            ViewModel.Current.LoadExtendedVehicles();

            SetContentView(Resource.Layout.VehicleListActivity);

            // Get our UI controls from the loaded layout
            listView = FindViewById<SwipeMenuListView>(Resource.Id.VehicleListHistory);
            noVehicleView = FindViewById<RelativeLayout>(Resource.Id.noVehicleView);
            emptyFilterView = FindViewById<LinearLayout>(Resource.Id.invoice_history_empty_filter_view);
            buttonNoVehicle = FindViewById<Button>(Resource.Id.buttonNoVehicle);

            // This creates spinnerFilter and vehiculeStateFilters, which ReloadListView needs, so
            // it must run first.
            RefreshListFilterView();
            // Android shows this view when the adapter has no items, meaning the current filter
            // matched nothing.
            listView.EmptyView = emptyFilterView;

            // The first child of the content frame is the root of the layout set above.
            rootLayout = (ViewGroup)((ViewGroup)FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            rootLayout.LocalizeEditText();
            rootLayout.LocalizeTextViews();
            rootLayout.SetFontAndApplyTheme(this);

            ReloadListView();

            // Wire up listView Click
            listView.ItemClick += OnListItemClick;

            // Add vehicle button
            buttonNoVehicle.Visibility = SettingsHelpers.ShouldBlockAddPersonalVehicles(ViewModel.Current.User.CompanyConfigurationSettings) ? ViewStates.Gone : ViewStates.Visible;
            buttonNoVehicle.Click += OnAddMissionClick;
        }

        private void RefreshListFilterView()
        {
            // The old header is removed before a new one is inflated, so repeated calls do not
            // stack headers. The null-conditional calls let this run before listView is assigned.
            listView?.RemoveHeaderView(headerListviewInvoice);
            headerListviewInvoice = (ViewGroup)LayoutInflater.InflateAndApplyTheme(Resource.Layout.VehicleListFilter, this, null);
            
            spinnerFilter = (Spinner)headerListviewInvoice.FindViewById(Resource.Id.vehicle_spinner_filter);
            // Each call subscribes on a newly inflated spinner, so handlers do not pile up on one
            // instance.
            spinnerFilter.ItemSelected += OnSpinnerFilterSelected;
            
            // Rebuilds the filter labels with the current localization.
            InitVehicleFilters();
            listView?.AddHeaderView(headerListviewInvoice);
        }

        private void OnAddMissionClick(object sender, EventArgs e)
        {
            NavigateToAddVehiclePage();
        }

        private void OnSpinnerFilterSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // A label with no match yields the default KeyValuePair, whose Key is the enum's
            // default value.
            if (spinnerFilter.SelectedItem != null)
            {
                string selectedVehicleState = spinnerFilter.SelectedItem.ToString();

                ViewModel.SelectedVehicleFilter = vehiculeStateFilters.FirstOrDefault(x => x.Value == selectedVehicleState).Key;

                // Filters the cached full list only, without reloading vehicles from the model.
                var filteredAndSorted = ViewModel.Current.GetFiltredVehicles(allVehiclesWithAssignments, ViewModel.SelectedVehicleFilter);
                this.myVehiclesWithAssignments = filteredAndSorted;

                RunOnUiThread(() =>
                {
                    RefreshListView();
                });
            }
        }

        /// <summary>
        /// Always builds a new adapter over the current filtered list, and it shows the no-vehicle
        /// view only when there are no vehicles at all.
        /// </summary>
        public void RefreshListView()
        {
            this.customAdapter = new CustomAdapter<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>>(this, this.myVehiclesWithAssignments);
            listView.Adapter = this.customAdapter;

            // When vehicles exist but the filter matches none, the list stays visible and its
            // EmptyView is shown instead.
            bool noVehicles = this.myVehiclesWithAssignments.IsNullOrEmpty() && this.allVehiclesWithAssignments.IsNullOrEmpty();
            if (noVehicles)
            {
                this.emptyFilterView.Visibility = ViewStates.Gone;
            }
            this.noVehicleView.Visibility = noVehicles ? ViewStates.Visible : ViewStates.Gone;
            this.listView.Visibility = noVehicles ? ViewStates.Gone : ViewStates.Visible;
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Item positions include header rows. Subtracting the header count maps a tap to an
            // index in myVehiclesWithAssignments. For example, with one header, position 3 is
            // index 2, and a tap on the header (position 0) gives -1 and is ignored.
            var position = e.Position - listView.HeaderViewsCount;
            if (position < 0)
                return;
            ExtendedVehicle selectedVehicle = myVehiclesWithAssignments[position].Item1;

            // Professional vehicles do not open. Any other vehicle opens the edit screen with its
            // id.
            if (!selectedVehicle.IsProfessionalVehicle())
            {
                Intent intent = new Intent(this, typeof(AddVehicleActivity));
                intent.PutExtra("Guid", selectedVehicle.Id.ToString());
                intent.PutExtra("vehicleList", "list");
                this.StartActivity(intent);
            }
        }

        protected override async void OnStart()
        {
            ViewModel.Current.Device.AppCenterTrackEvent("VehicleListActivity");

            base.OnStart();
            this.InvalidateOptionsMenu();

            // Subscribing here and unsubscribing in OnStop means model changes refresh the list
            // only between start and stop. On the first start this reload follows the one in
            // OnCreate.
            ViewModel.Current.ModelChanged += ReloadListView;
            ReloadListView();
        }

        protected override void OnStop()
        {
            base.OnStop();
            ViewModel.Current.ModelChanged -= ReloadListView;
        }

        public void InitVehicleFilters()
        {
            // This local shadows the field and is only assigned to it once it holds all three
            // options.
            var vehiculeStateFilters = new List<KeyValuePair<InternalVehicleType, string>>();

            vehiculeStateFilters.Add(new KeyValuePair<InternalVehicleType, string>(InternalVehicleType.All, ViewModel.Current.Localization.GetLocalizedString("vehicle.type.all")));
            vehiculeStateFilters.Add(new KeyValuePair<InternalVehicleType, string>(InternalVehicleType.Personal, ViewModel.Current.Localization.GetLocalizedString("vehicle.type.personal")));
            vehiculeStateFilters.Add(new KeyValuePair<InternalVehicleType, string>(InternalVehicleType.Professional, ViewModel.Current.Localization.GetLocalizedString("vehicle.type.professional")));
            

            this.vehiculeStateFilters = vehiculeStateFilters;
        }

        void ReloadListView()
        {
            // The activity's RunOnUiThread is handed to the view model along with the sort
            // request.
            List<ExtendedVehicle> sortedVehicles = ViewModel.Current.GetSortedVehicles(this.RunOnUiThread);
            // The full list is replaced on every reload, so a filter change applied later always
            // works from the latest data.
            this.allVehiclesWithAssignments = ViewModel.Current.GetSortedVehiclesMap(sortedVehicles);

            var filteredAndSorted = ViewModel.Current.GetFiltredVehicles(allVehiclesWithAssignments, ViewModel.SelectedVehicleFilter);
            this.myVehiclesWithAssignments = filteredAndSorted;
            
            // The spinner gets a fresh adapter on every reload, built from the labels in the order
            // they were added.
            var spinnerArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.SimpleSpinnerItem, this.vehiculeStateFilters.Select(x=>x.Value).ToList());
            spinnerArrayAdapter.SetDropDownViewResource(Resource.Layout.SimpleSpinnerDropDownItem);
            spinnerFilter.Adapter = spinnerArrayAdapter;
            // FindIndex returns -1 if the stored filter matches none of the three options.
            spinnerFilter.SetSelection(this.vehiculeStateFilters.FindIndex(f => f.Key == ViewModel.SelectedVehicleFilter));

            if (this.myVehiclesWithAssignments.IsNullOrEmpty() && this.allVehiclesWithAssignments.IsNullOrEmpty())
            {
                this.noVehicleView.Visibility = ViewStates.Visible;
                this.emptyFilterView.Visibility = ViewStates.Gone;
                this.listView.Visibility = ViewStates.Gone;
            }
            else
            {
                this.noVehicleView.Visibility = ViewStates.Gone;
                this.listView.Visibility = ViewStates.Visible;

                // The first load binds a new adapter directly. Later loads go through
                // RefreshListView on the UI thread, which also replaces the adapter.
                if (this.customAdapter == null)
                {
                    this.customAdapter = new CustomAdapter<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>>(this, this.myVehiclesWithAssignments);
                    listView.Adapter = this.customAdapter;
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        RefreshListView();
                    });
                }
            }
        }

        private void NavigateToAddVehiclePage()
        {
            Intent intent = new Intent(this, typeof(AddVehicleActivity));
            intent.PutExtra("vehicleList", "list");
            this.StartActivity(intent);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Add vehicle in ActionBar
            if (!SettingsHelpers.ShouldBlockAddPersonalVehicles(ViewModel.Current.User.CompanyConfigurationSettings))
            {
                // Item id 0 is the value OnOptionsItemSelected checks to open the add page.
                var buttonAdd = menu.Add(0, 0, 0, ViewModel.Current.Localization.GetLocalizedString("appBar.list.add"));
                buttonAdd.SetShowAsAction(ShowAsAction.Always);
                buttonAdd.SetIcon(Resource.Drawable.Plus);
                return true;
            }
            // Returning false shows no menu when adding personal vehicles is blocked.
            return false;
        }

        public override bool OnOptionsItemSelected(IMenuItem menuItem)
        {
            // Back button
            if (menuItem.ItemId == Android.Resource.Id.Home)
            {
                // Finish this activity
                this.Finish();
            }

            // Add vehicle in ActionBar
            if (menuItem.ItemId == 0)
            {
                // This opens the same add page as the no-vehicle button.
                this.NavigateToAddVehiclePage();
                return true;
            }

            return base.OnOptionsItemSelected(menuItem);
        }

    }
}
