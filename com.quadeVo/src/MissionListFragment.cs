/*
 * Shows the user's missions in a swipe-menu list, filtered by a state chosen in a spinner that
 * sits in the list header. OnCreateView finds the views, builds the header and loads the list.
 * ReloadListView then rebinds the spinner and the list on start, on resume, on each ModelChanged
 * event while started, after a pull-to-refresh sync, and after a swipe delete. The chosen filter
 * lives in ViewModel.SelectedMissionFilter, so it survives reloads and header rebuilds.
 * MissionMenuItemClickListener maps a tapped swipe button to a validate, submit, delete or export
 * action on the mission at that row.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using NoteDeFraisPortable.Model;
using com.quadevo.bratera;
using com.quadevo.bratera.CustomWidget;
using com.quadevo.bratera.CustomWidget.SwipeMenuListView;
using com.quadevo.bratera.Fragments;
using com.quadevo.bratera.Utils;
using AView = Android.Views.View;
using Bratera.Service.Common;

namespace com.quadeVo
{
    [Activity(Icon = "@drawable/icon")]
    public class MissionListFragment : BaseFragment
    {
        /// <summary>
        /// Pairs each filter with its localized label. The list order is the spinner order, and
        /// OnSpinnerFilterSelected maps a label back to its filter by text match.
        /// </summary>
        List<KeyValuePair<MissionStateFilter, string>> listMissionStateFilter;
        /// <summary>
        /// Missions currently bound to the list. OnListItemClick indexes into it directly, so it
        /// must hold the same data as the adapter.
        /// </summary>
        List<ExtendedMission> myListMission;
        SwipeRefreshLayout swipeRefreshLayout;
        Spinner spinnerFilter;
        SwipeMenuListView listView;
        RelativeLayout relativeLayoutMission;
        ViewGroup rootView;
        ViewGroup headerListView;
        LayoutInflater layoutInflater;
        Button buttonNoMission;

        public override AView OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            ViewModel.Current.Device.AppCenterTrackEvent("MissionListFragment");
            layoutInflater = inflater;

            rootView = (ViewGroup)layoutInflater.Inflate(Resource.Layout.MissionList, null);

            // Until SetListView detaches it, a tap anywhere on the root view opens the add-mission
            // page.
            rootView.Click += OnAddMissionClick;

            // listView must be found before RefreshListFilterView runs, because that method adds
            // the header to it.
            listView = rootView.FindViewById<SwipeMenuListView>(Resource.Id.missionSwipeList);

            swipeRefreshLayout = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefresh);

            relativeLayoutMission = rootView.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutMission);

            // This must run before ReloadListView, which reads spinnerFilter and
            // listMissionStateFilter.
            RefreshListFilterView();

            // The list shows this view by itself whenever its adapter has no rows.
            listView.EmptyView = (rootView.FindViewById(Resource.Id.emptyTextMission));

            ReloadListView();
            listView.ItemClick += OnListItemClick;
            (rootView.FindViewById(Resource.Id.textNoMission)).Click += OnTextNoMissionClick;
            buttonNoMission = rootView.FindViewById<Button>(Resource.Id.emptyPageAddMissionBtn);
            buttonNoMission.Click += OnAddMissionClick;

            // The empty-page add button stays hidden when the view model reports a mission order
            // container.
            if (ViewModel.Current.IsMissionOrderContainer())
            {
                buttonNoMission.Visibility = ViewStates.Gone;
            }

            listView.OnSwipeListener = new ListOnSwipeListener(swipeRefreshLayout);
            HasOptionsMenu = true;

            rootView.SetFontAndApplyTheme(Activity);
            rootView.LocalizeTextViews();

            return rootView;
        }

        /// <summary>
        /// Removes the previous header before inflating a new one, so a theme change does not stack
        /// headers. On the first call headerListView is still null. The new spinner has no adapter
        /// until ReloadListView sets one.
        /// </summary>
        private void RefreshListFilterView()
        {
            listView?.RemoveHeaderView(headerListView);
            headerListView = (ViewGroup)layoutInflater.InflateAndApplyTheme(Resource.Layout.HeaderMissionLayout, Context, null);
            InitMissionsFilters();
            spinnerFilter = (Spinner)headerListView.FindViewById(Resource.Id.spinerMission);

            // The handler is attached to the new spinner only. The old spinner leaves together
            // with its removed header.
            spinnerFilter.ItemSelected += OnSpinnerFilterSelected;

            listView.AddHeaderView(headerListView);
        }

        /// <summary>
        /// Rebuilds the pairs on each call, so the labels follow the current localization. The none
        /// filter is placed last.
        /// </summary>
        public void InitMissionsFilters()
        {
            listMissionStateFilter = new List<KeyValuePair<MissionStateFilter, string>>
            {
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Active, ViewModel.Current.Localization.GetLocalizedString("mission.filter.State.Active")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Submitted, ViewModel.Current.Localization.GetLocalizedString("mission.filter.State.Submitted")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Rejected, ViewModel.Current.Localization.GetLocalizedString("mission.filter.State.Rejected")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Validated, ViewModel.Current.Localization.GetLocalizedString("mission.filter.State.Validated")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.InValidation, ViewModel.Current.Localization.GetLocalizedString("mission.filter.State.InValidation")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.ValidatedAndExported, ViewModel.Current.Localization.GetLocalizedString("mission.filter.State.ValidatedAndExported")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.Closed, ViewModel.Current.Localization.GetLocalizedString("mission.filter.State.Closed")),
                new KeyValuePair<MissionStateFilter, string>(MissionStateFilter.none, ViewModel.Current.Localization.GetLocalizedString("mission.filter.state.none")),
            };
        }

        public override void OnViewCreated(AView view, Bundle savedInstanceState)
        {

            base.OnViewCreated(view, savedInstanceState);
            //https://developer.android.com/reference/android/support/v4/widget/SwipeRefreshLayout.html#setOnRefreshListener(android.support.v4.widget.SwipeRefreshLayout.OnRefreshListener)
            if (swipeRefreshLayout != null)
            {
                // OnViewCreated runs once per created view, so one Refresh handler is attached per
                // view.
                swipeRefreshLayout.Refresh += (sender, e) =>
                {
                    RefreshData();
                };
            }
        }


        private void OnAddMissionClick(object sender, System.EventArgs e)
        {
            NavigateToAddMissionPage();
        }

        private void OnTextNoMissionClick(object sender, System.EventArgs e)
        {
            NavigateToAddMissionPage();
        }

        /// <summary>
        /// Both the empty-page prompt and the add button lead here. No extra is passed, so
        /// AddMissionActivity gets no mission id.
        /// </summary>
        private void NavigateToAddMissionPage()
        {
            ViewModel.AppCenterTrackEvent("Mission.List.Add.Mission");
            Intent intent = new Intent(Activity, typeof(AddMissionActivity));
            StartActivity(intent);
        }

        public override void OnResume()
        {
            base.OnResume();
            ReloadListView();
        }

        /// <summary>
        /// Does nothing while the fragment is detached (no Activity or Context). Otherwise it
        /// rebuilds the spinner adapter from the labels, selects the saved filter's index, and
        /// fetches that filter's missions.
        /// </summary>
        private void ReloadListView()
        {
            if (Activity != null && Context != null)
            {
                var spinnerArrayAdapter = new ArrayAdapter<string>(Context, Resource.Layout.LayoutForSpinnerItems,
                    listMissionStateFilter.Select(x => x.Value).ToList());

                spinnerArrayAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownStyle);
                spinnerFilter.Adapter = spinnerArrayAdapter;
                spinnerFilter.SetSelection(listMissionStateFilter.FindIndex(f => f.Key == ViewModel.SelectedMissionFilter));

                myListMission =
                    ViewModel.Current.GetFiltredMissions(ViewModel.SelectedMissionFilter, false);

                // Special case: the filter yields no missions and the unsorted-filter call
                // GetSortedMissions returns exactly one entry. Then only the textNoMission prompt
                // is shown. A null list falls into the else branch.
                if (myListMission != null && myListMission.Count == 0 && ViewModel.Current.GetSortedMissions(false).Count == 1)
                {
                    rootView.FindViewById(Resource.Id.textNoMission).Visibility = ViewStates.Visible;
                    listView.Visibility = ViewStates.Gone;
                    rootView.FindViewById(Resource.Id.emptyTextMission).Visibility = ViewStates.Gone;
                }
                else
                {
                    SetListView();
                    // The creator and listener keep the list passed here. A later spinner change
                    // replaces them together with myListMission.
                    var creator = new MissionSwipeCreator(myListMission, Activity);
                    listView.MenuCreator = creator;
                    listView.OnMenuItemClickListener = new MissionMenuItemClickListener(myListMission, Activity, ReloadListView);
                }
            }
        }

        /// <summary>
        /// Sync gets the activity's RunOnUiThread so it can post UI work. Once it completes, the
        /// list reloads and the refresh spinner is turned off.
        /// </summary>
        private async void RefreshData()
        {
            if (ViewModel.Current != null)
            {
                await ViewModel.Current.Sync(Activity.RunOnUiThread, Activity);
            }
            ReloadListView();
            if (swipeRefreshLayout != null)
            {
                swipeRefreshLayout.Refreshing = false;
            }
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Positions count the header rows. With one header, position 0 is the header and
            // returns early, and position 1 maps to myListMission[0].
            var realIndex = e.Position - listView.HeaderViewsCount;
            if (realIndex < 0)
            {
                return;
            }
            var mission = myListMission[realIndex];
            Intent intent = new Intent(Activity, typeof(AddMissionActivity));
            // The mission id goes as a string under the "Guid" extra, so AddMissionActivity opens
            // that existing mission.
            intent.PutExtra("Guid", mission.Id.ToString());
            StartActivity(intent);
        }
        private void OnSpinnerFilterSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (spinnerFilter.SelectedItem != null)

            {
                var selectedMissionState = spinnerFilter.SelectedItem.ToString();
                // If no label matches, FirstOrDefault returns a default pair and the filter
                // becomes the enum's default value.
                ViewModel.SelectedMissionFilter = listMissionStateFilter.FirstOrDefault(x => x.Value == selectedMissionState).Key;
                var filtredMissions = ViewModel.Current.GetFiltredMissions(ViewModel.SelectedMissionFilter, false);

                // At position 0 the list is rebuilt only when the missions differ. When they
                // match, the already loaded list is kept.
                if ((e.Position == 0 && !filtredMissions.Select(m => m.Id).SequenceEqual(myListMission.Select(m => m.Id))) || (e.Position != 0))
                {
                    myListMission = filtredMissions;
                    SetListView();
                    listView.MenuCreator = new MissionSwipeCreator(myListMission, Activity);
                    listView.OnMenuItemClickListener = new MissionMenuItemClickListener(myListMission, Activity, ReloadListView);
                }

            }
        }

        /// <summary>
        /// The adapter is bound only while attached to an activity. The visibility changes and the
        /// click detach happen either way. Removing a handler that is not attached has no effect.
        /// </summary>
        private void SetListView()
        {
            if (Activity != null)
            {
                listView.Adapter = new CustomAdapter<ExtendedMission>(Activity, myListMission, false);
            }

            rootView.FindViewById(Resource.Id.textNoMission).Visibility = ViewStates.Gone;
            listView.Visibility = ViewStates.Visible;

            rootView.Click -= OnAddMissionClick;
        }

        public override void OnStop()
        {
            base.OnStop();
            // This pairs with the subscription in OnStart, so ModelChanged reloads only between
            // start and stop.
            ViewModel.Current.ModelChanged -= ReloadListView;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Subscribes, then reloads at once. OnResume reloads again right after.
            ViewModel.Current.ModelChanged += ReloadListView;
            ReloadListView();
        }

        /// <summary>
        /// Rebuilds the header so the spinner is inflated with the new theme, then reapplies fonts
        /// to the whole tree.
        /// </summary>
        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            RefreshListFilterView();
            rootView.SetFontAndApplyTheme(Context);
        }

    }



    public class MissionSwipeCreator : ISwipeMenuCreator
    {
        List<ExtendedMission> missions;
        Context context;
        public MissionSwipeCreator(List<ExtendedMission> missions, Context context)
        {
            this.context = context;
            this.missions = missions;
        }

        /// <summary>
        /// The menu items come from the menu's own GetMissionSwipeMenu helper for this context.
        /// </summary>
        public void Create(global::com.quadevo.bratera.CustomWidget.SwipeMenuListView.SwipeMenu menu)
        {
            menu.AddMenuItems(menu.GetMissionSwipeMenu(context));
        }
    }

    /// <summary>
    /// Holds the mission list given at construction, and each position is read from that list. The
    /// optional callback runs after a delete is confirmed.
    /// </summary>
    public class MissionMenuItemClickListener : IOnMenuItemClickListener
    {
        Activity context;
        List<ExtendedMission> missions;
        private System.Action actionAfterClick;

        public MissionMenuItemClickListener(List<ExtendedMission> missions, Activity context, System.Action actionAfterClick = null)
        {
            this.missions = missions;
            this.context = context;
            this.actionAfterClick = actionAfterClick;
        }

        /// <summary>
        /// Requires the context to be a SlidingMenuActivity. It records the mission on that
        /// activity, then starts the format selector for a result, so the result returns to that
        /// activity under the ExportMission request code.
        /// </summary>
        public void ShowExportMissionSelector(int position)
        {
            var activity = (com.quadeVo.Fragments.SlidingMenuActivity)context;
            activity.MissionBeingExported = missions[position];
            var exportMissionIntent = new Intent(context, typeof(QuadeVo.FormatSelectorActivity));
            exportMissionIntent.PutExtra("MISSION_ID", missions[position].Id.ToString());
            context.StartActivityForResult(exportMissionIntent, (int)ExportActivityRequestCode.ExportMission);
        }

        public bool OnMenuItemClick(int position, global::com.quadevo.bratera.CustomWidget.SwipeMenuListView.SwipeMenu menu, int index)
        {
            // The button set depends on the menu's view type, and index is the tapped button
            // within it. A null list or an out-of-range index does nothing.
            var buttonsList = ViewModel.Current.GetMissionButtonsFromViewType(menu.ViewType);
            if (buttonsList != null && buttonsList.Count > index)
            {
                switch (buttonsList[index])
                {
                    case MissionButtonType.Valid:
                        // Validation is blocked with a dialog while the mission has a pending
                        // transaction.
                        if (ViewModel.Current.MissionHasPendingTransaction(missions[position]))
                        {
                            ViewModel.Current.ShowMessageDialogForMissionDisabledValidateAction(context);
                        }
                        else
                        {
                            ViewModel.Current.ValidateOrSubmitOrClose(missions[position], context.RunOnUiThread, context, () => { });
                        }
                        break;
                    case MissionButtonType.Refuse:
                    case MissionButtonType.Submit:
                        // Refuse and Submit take the same call as validation, with an empty
                        // completion callback.
                        ViewModel.Current.ValidateOrSubmitOrClose(missions[position], context.RunOnUiThread, context, () => { });
                        break;
                    case MissionButtonType.Delete:
                        // Passes the fragment's ReloadListView callback, so the list refreshes
                        // after deletion.
                        context.DeleteItemWithConfirmation(missions[position], actionAfterClick);
                        break;
                    case MissionButtonType.Export:
                        ShowExportMissionSelector(position);
                        break;
                }
            }
            return false;
        }
    }
}
