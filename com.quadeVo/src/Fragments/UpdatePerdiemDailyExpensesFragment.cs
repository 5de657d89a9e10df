/*
 * Shows the per-day allowance rows of a per diem in a vertical RecyclerView, inside an
 * AddOrUpdatePerdiemActivity whose PerdiemHelper holds the data. On view creation it inflates and
 * localizes the layout, takes the helper from the activity and then builds the adapter around it.
 * The fragment passes itself to the adapter as listener and forwards edit-mode toggles to the
 * activity. Its save menu item either batch-updates edited daily expenses and hands the new total
 * back to the activity, or simply finishes the activity when nothing changed.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Generic;
using com.quadevo.bratera;
using com.quadevo.bratera.Adapters;
using com.quadevo.bratera.Fragments;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using Java.Lang;
using String = Java.Lang.String;
using Bratera.Service.Common;

namespace com.quadeVo.Fragments {
    public class UpdatePerdiemDailyExpensesFragment : BaseFragment, IDailyAllowanceAdapterListener, IPerdiemFragmentsLifecycle {
        private ViewGroup rootView;
        private RecyclerView dailyAllowancesRecyclerView;
        private List<string> dailyAllowanceList = new List<string>();
        private DailyAllowanceAdapter dailyAllowanceAdapter;
        private PerdiemMobileHelper perdiemHelper;
        private IMenuItem actionBarSaveButton;
        private AddOrUpdatePerdiemActivity addOrUpdatePerdiemActivity;
        
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            // The cast throws if the fragment is hosted by any other activity; OnCreate runs
            // before OnCreateView, so this field is set before the helper is read from it.
            addOrUpdatePerdiemActivity = (AddOrUpdatePerdiemActivity) Activity;
        }
        
        private void GetPerdiemHelperInstanceFromParent(){
            perdiemHelper = addOrUpdatePerdiemActivity.PerdiemHelper;
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            rootView = (ViewGroup) inflater.Inflate(Resource.Layout.UpdatePerdiemDailyExpensesFragment, null);
            rootView.LocalizeTextViews();
            // Order matters: the helper and the RecyclerView must both exist before the adapter is
            // constructed with them.
            GetPerdiemHelperInstanceFromParent();
            InitializeComponents();
            InitDailyAllowancesRecyclerView();
		    return rootView;
        }
	
        private void InitializeComponents() {
            dailyAllowancesRecyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.dailyAllowances);
        }

        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme) 
            => rootView?.SetFontAndApplyTheme(Context);

        private void InitDailyAllowancesRecyclerView(){
            ((SimpleItemAnimator)dailyAllowancesRecyclerView.GetItemAnimator()).SupportsChangeAnimations = false;
            dailyAllowanceAdapter = new DailyAllowanceAdapter(Context, dailyAllowancesRecyclerView, perdiemHelper, this);
            dailyAllowancesRecyclerView.SetAdapter(dailyAllowanceAdapter);
            var layoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false);
            dailyAllowancesRecyclerView.SetLayoutManager(layoutManager);
            dailyAllowanceAdapter.NotifyDataSetChanged();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) {
            actionBarSaveButton = menu.Add((ICharSequence) new String(ViewModel.Current.Localization.GetLocalizedString("appBar.list.add")));
            actionBarSaveButton.SetShowAsAction(ShowAsAction.IfRoom);
            actionBarSaveButton.SetIcon(Resource.Drawable.icone_valider);
        }

        public override bool OnOptionsItemSelected(IMenuItem item) {
            // Compares by reference with the item stored when the menu was built.
            if (item == actionBarSaveButton) {
                if (perdiemHelper.ArePerdiemDailyExpensesEdited) {
                    perdiemHelper.BatchUpdateAllPerdiemDailyExpenses();
                    // The activity receives the recalculated total only after every edited daily
                    // expense has been written in one batch.
                    addOrUpdatePerdiemActivity.FinishPerdiemActivityAndUpdatePerdiemExpenses(perdiemHelper.UpdatedPerdiemTotalValue);
                }
                else {
                    addOrUpdatePerdiemActivity.Finish();
                }
            }
            // The base handler still runs for every item, including after the activity was asked
            // to finish.
            return base.OnOptionsItemSelected(item);
        }
        
        public void ScrollToPosition(int position) {
            dailyAllowancesRecyclerView.GetLayoutManager().SmoothScrollToPosition(dailyAllowancesRecyclerView, null, position);
        }
        
        public void ToggleEditMode(bool enabled) {
            addOrUpdatePerdiemActivity.ToggleEditMode(enabled);
        }
        
        /// <summary>
        /// Replaces the adapter so rows are rebuilt from the helper's current state; needs
        /// OnCreateView to have run, or the RecyclerView is still null.
        /// </summary>
        public void OnResumeFragment() {
            dailyAllowanceAdapter = new DailyAllowanceAdapter(Context, dailyAllowancesRecyclerView, perdiemHelper, this);
            dailyAllowancesRecyclerView.SetAdapter(dailyAllowanceAdapter);
        }
    }
}
