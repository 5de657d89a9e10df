/*
 * Shows the user's invoices in a swipe-menu list, filtered by a state picked in a spinner that
 * sits in the list header, and offers a bottom sheet of creation shortcuts behind a floating
 * button. OnCreateView builds the views and the bottom sheet. OnStart attaches the list click
 * handlers and the model-change subscription and then reloads, and OnStop detaches them again.
 * ReloadListView rebuilds the spinner adapter and reads the invoices for ViewModel.SelectedFilter
 * into myListInvoice, which drives the adapter and the swipe actions. A long press switches the
 * list to multiple-choice mode and shows action bar items for assign, delete, duplicate and send;
 * each of these first rebuilds selectedInvoices from the adapter's check marks, and
 * CancelMultiCheck returns the list to normal mode. Pull-to-refresh and the return from the per
 * diem web page both run a sync before reloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using AndroidX.AppCompat.App;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.SwipeRefreshLayout.Widget;
using com.quadeVo.Fragments;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Service;
using Refractored.Fab;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Mobile.Utils.Device;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.WebService;
using com.quadevo.bratera;
using com.quadevo.bratera.CustomWidget;
using com.quadevo.bratera.CustomWidget.SwipeMenuListView;
using com.quadevo.bratera.Fragments;
using XamlForms.Utils.Helpers;
using XamlForms.Utils;
using com.quadevo.bratera.Activities.Forms;
using Google.Android.Material.BottomSheet;
using Bratera.Service.Common;

namespace com.quadeVo
{
    /// <summary>
    /// Several handlers cast Activity directly to SlidingMenuActivity, so the fragment expects that
    /// activity as its host.
    /// </summary>
    [Activity(Icon = "@drawable/icon")]
    public class InvoiceListFragment : BaseFragment
    {
        /// <summary>
        /// Invoices bound to the list, in row order below the header; click handlers, the swipe
        /// listener and selection mode all index into this list.
        /// </summary>
        private List<ExtendedInvoice> myListInvoice;
        /// <summary>
        /// Rebuilt from the adapter's checked rows each time an action bar item is chosen, then
        /// read by the assign, delete, duplicate and send actions.
        /// </summary>
        private List<ExtendedInvoice> selectedInvoices;
        private SwipeMenuListView listView;
        private SwipeRefreshLayout swipeRefreshLayout;
        private FloatingActionButton bottomFloatingButton;
        private Spinner spinnerFilter;
        /// <summary>
        /// Its order sets the spinner positions: ReloadListView maps the selected filter to an
        /// index with FindIndex, and OnSpinnerFilterSelected maps the chosen label back to a key.
        /// </summary>
        List<KeyValuePair<InvoiceStateFilter, string>> listInvoiceStateFilter;
        /// <summary>
        /// Built anew on each entry into selection mode by DoMultiChek; until the first long press
        /// it is null and the assign action does nothing.
        /// </summary>
        private Dialog missionsDialog;
        private ListView missionListView;
        private ImageView btnAssignInvoices;
        /// <summary>
        /// Set when a mission row is tapped in the missions dialog and read when the assign button
        /// is pressed.
        /// </summary>
        private ExtendedMission missionToAdd;
        /// <summary>
        /// Stays null when the user is a mission order container, because OnCreateOptionsMenu skips
        /// it in that case; the other three items are always created there.
        /// </summary>
        private IMenuItem actionBarAssignInvoicesToMission;
        private IMenuItem actionBarDeleteInvoices;
        private IMenuItem actionBarDuplicateInvoices;
        private IMenuItem actionBarSendInvoices;
        private BottomSheetDialog bottomSheetDialog;
        private LayoutInflater layoutInflater;
        private ViewGroup invoicesListViewHeader;
        /// <summary>
        /// The four option rows are kept as fields so RefreshBottomSheetViews can change their
        /// visibility after the sheet is built.
        /// </summary>
        private LinearLayout addFKLayout;
        private LinearLayout addMissionLayout;
        private LinearLayout addPerdiemLayout;
        private LinearLayout addVirtualCardLayout;
        /// <summary>
        /// Reset to false in each OnCreateView and passed by ref to ShowAlertHelpClosedInvoices, so
        /// the closed-invoices dialog appears at most once per created view.
        /// </summary>
        bool doNotShowClosedInvoicesAlertDialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Steps run in order: find the list, build the filter header, wire the buttons, and
            // theme the views before the bottom sheet and banner are set up.
            base.OnCreateView(inflater, container, savedInstanceState);

            ViewModel.Current.Device.AppCenterTrackEvent("InvoiceListFragment");

            // Kept because RefreshListFilterView and InitBottomSheet inflate layouts later with
            // this inflater.
            layoutInflater = inflater;

            // rs is inflated without a parent and becomes the fragment's root view, which later
            // methods search with FindViewById.
            rs = (ViewGroup)layoutInflater.Inflate(Resource.Layout.invoice_list, null);

            listView = rs.FindViewById<SwipeMenuListView>(Resource.Id.lvInvoice);
			swipeRefreshLayout = rs.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);

            // The root, the no-invoice text and the add button share one handler that starts photo
            // capture for a new invoice.
            rs.Click += OnTextNoInvoiceClick;
            rs.FindViewById(Resource.Id.tv_noInvoiceMessage).Click += OnTextNoInvoiceClick;
            rs.FindViewById<Button>(Resource.Id.btn_addInvoice).Click += OnTextNoInvoiceClick;

            // Must run after listView is found, since it adds the spinner header to that list.
            RefreshListFilterView();

            // The list shows this view by itself whenever its adapter holds no rows, which covers
            // a filter with no match.
            listView.EmptyView = rs.FindViewById(Resource.Id.emptyList);
            listView.OnSwipeListener = new ListOnSwipeListener(swipeRefreshLayout);

            // Created here so the menu handlers can clear and refill it without a null check.
            selectedInvoices = new List<ExtendedInvoice>();

            bottomFloatingButton = rs.FindViewById<FloatingActionButton>(Resource.Id.fabMenu);
            bottomFloatingButton.Click += OnBottomFloatingButtonClick;

            doNotShowClosedInvoicesAlertDialog = false;
            
            SetAccessabilityLabels();

            // This line add option menu in fragment
            HasOptionsMenu = true;

            rs.SetFontAndApplyTheme(Activity);
            rs.LocalizeTextViews();
            
            // Runs after layoutInflater is set, since the sheet layout is inflated with it.
            InitBottomSheet();

            DisplayMarketingBannerIfNeeded();

            return rs;
        }

        /// <summary>
        /// Hides the banner layout when no banner is stored; otherwise fills its button, title and
        /// description and opens the banner's link in a browser when the button is tapped.
        /// </summary>
        void DisplayMarketingBannerIfNeeded()
        {
            MobileMarketingBanner marketingBanner = ViewModel.Current.GetStoredMobileMarketingBanner();
            ConstraintLayout marketingBannerLayout = rs.FindViewById<ConstraintLayout>(Resource.Id.layoutMobileMarketingInvoiceList);
            if (marketingBanner == null)
            {
                marketingBannerLayout.Visibility = ViewStates.Gone;
                return;
            }

            Button marketingBannerButton = marketingBannerLayout.FindViewById<Button>(Resource.Id.buttonMarketingInvoiceBanner);
            TextView marketingBannerTitle = marketingBannerLayout.FindViewById<TextView>(Resource.Id.tvTitleMarketingBanner);
            TextView marketingBannerDescription = marketingBannerLayout.FindViewById<TextView>(Resource.Id.tvDescriptionMarketingBanner);

            marketingBannerButton.Text = marketingBanner.ButtonTitle;
            marketingBannerTitle.Text = marketingBanner.Title;
            marketingBannerDescription.Text = marketingBanner.Description;
           
            marketingBannerButton.Click += (sender, e) =>
            {
                ViewModel.NavigationService.NavigateToBrowser(new Uri(marketingBanner.RedirectionLink));
            };
            marketingBannerLayout.Visibility = ViewStates.Visible;
        }

        private void RefreshListFilterView()
        {
            // Removing and re-inflating the header lets a theme change restyle the spinner; the
            // old spinner keeps its handler but leaves the list.
            listView.RemoveHeaderView(invoicesListViewHeader);
            invoicesListViewHeader = (ViewGroup)layoutInflater.InflateAndApplyTheme(Resource.Layout.invoice_list_header, Context);
            spinnerFilter = (Spinner)invoicesListViewHeader.FindViewById(Resource.Id.sprInvoiceFilter);
            spinnerFilter.ItemSelected += OnSpinnerFilterSelected;
            // The labels are rebuilt here, but the spinner's adapter is only set in
            // ReloadListView, so the new spinner has no items until the next reload.
            InitInvoiceFilters();
            listView.AddHeaderView(invoicesListViewHeader);
        }

        /// <summary>
        /// Lets other code check whether selection mode (Multiple) is active.
        /// </summary>
        public ChoiceMode GetListSelectionMode()
        {
            return listView.ChoiceMode;
        }

        /// <summary>
        /// ChoiceMode is set to None before RefreshActionBar, so RefreshTitle shows the plain list
        /// title; with isOnExit true the dashboard title is shown and the reload is skipped.
        /// </summary>
        public void CancelMultiCheck(bool isOnExit = false)
        {
            spinnerFilter.Visibility = ViewStates.Visible;
            listView.ChoiceMode = ChoiceMode.None;
            RefreshActionBar(isOnExit, false);
            if (!isOnExit)
                ReloadListView();
        }

        void SetAccessabilityLabels()
        {
            bottomFloatingButton.ContentDescription = ViewModel.Current.Localization.GetLocalizedString("accessibility.invoice.list.fab");
        }

        /// <summary>
        /// Does nothing while the sheet is already open, or when it has not been built yet.
        /// </summary>
        void OnBottomFloatingButtonClick(object sender, EventArgs e)
        {
            if (bottomSheetDialog!=null && !bottomSheetDialog.IsShowing)
            {
                bottomSheetDialog.ShowSafe(Activity);
            }
        }

        protected override void ApplyThemeOnChildrenViews(CompanyTheme companyTheme)
        {
            // Only the normal colour comes from the given theme; the pressed and ripple colours
            // come from CompanyThemeHelpers.
            Color fabColor = Color.ParseColor(companyTheme.PrimaryColor);
            // The FAB colours are set only when the primary colour changed, so repeated theme
            // applications don't reassign them.
            if (bottomFloatingButton != null && bottomFloatingButton.ColorNormal != fabColor.ToArgb())
            {
                bottomFloatingButton.ColorNormal = fabColor;
                bottomFloatingButton.ColorPressed = Color.ParseColor(CompanyThemeHelpers.GetPrimaryColorDarkHex());
                bottomFloatingButton.ColorRipple = Color.ParseColor(CompanyThemeHelpers.GetPrimaryColorLightHex());
            }
            // The header is rebuilt so the filter spinner picks up the new theme colours.
            RefreshListFilterView();
            // rs may still be null here when the theme is applied before the view exists.
            rs?.SetFontAndApplyTheme(Activity);
        }

        public override void OnResume()
        {
            base.OnResume();
            // If the bottom sheet views were disposed while the fragment was away, touching them
            // throws and the sheet is rebuilt.
            try
            {
                // Reloading first makes the list show changes made in screens opened from here.
                ReloadListView();
                if (bottomSheetDialog != null && bottomSheetDialog.IsShowing)
                {
                    // An open sheet is closed so that it reappears only when the user opens it
                    // again, with the option visibility that RefreshBottomSheetViews sets next.
                    bottomSheetDialog.Dismiss();
                }
                RefreshBottomSheetViews();
                // Returning to the screen always leaves selection mode, with isOnExit true so the
                // list isn't reloaded twice.
                if (listView.ChoiceMode == ChoiceMode.Multiple)
                    CancelMultiCheck(true);
            }
            catch (ObjectDisposedException)
            {
                InitBottomSheet();
            }
        }

        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // The result code and the data are not checked, so the sync runs however the page was
            // closed.
            base.OnActivityResult(requestCode, resultCode, data);
            // 114 is the request code used when opening the per diem web page, so data is synced
            // once it closes.
            if (requestCode == Constants.PerdiemWebViewRequestCode)
            {
                RefreshData();
            }  
        }

        /// <summary>
        /// Builds a new sheet and its option views on each call and stores the option rows in the
        /// fields; click handlers go onto these new views, so a rebuilt sheet starts with one
        /// handler per row.
        /// </summary>
        private void InitBottomSheet()
        {
            ViewGroup viewMenu = (ViewGroup)layoutInflater.Inflate(Resource.Layout.layout_invoice_list_menu, null);
            viewMenu.LocalizeTextViews();

            var tvVirtualCardHeaderSection = viewMenu.FindViewById<TextView>(Resource.Id.tvVirtualCardHeaderSection);
            // The virtual card section is labelled as a budget entry when the card type is Budget,
            // and as a virtual card entry otherwise.
            tvVirtualCardHeaderSection.Text = ViewModel.Current.BrateraCardType() == NoteDeFraisPortable.Model.CardType.Budget ? ViewModel.Current.Localization.GetLocalizedString("dashboard.content.addBudget") : ViewModel.Current.Localization.GetLocalizedString("dashboard.content.addVirtualCard");

            viewMenu.SetFontAndApplyTheme(Activity);

            bottomSheetDialog = new BottomSheetDialog(Context);
            bottomSheetDialog.SetContentView(viewMenu);

            var bottomTitleSheetTakePicture = viewMenu.FindViewById<LinearLayout>(Resource.Id.layBottomOptionTakePicture);
            var bottomTitleSheetAddInvoice = viewMenu.FindViewById<LinearLayout>(Resource.Id.layBottomOptionAddInvoice);

            addFKLayout = viewMenu.FindViewById<LinearLayout>(Resource.Id.layBottomOptionAddFraisKilometriques);
            addMissionLayout = viewMenu.FindViewById<LinearLayout>(Resource.Id.layBottomOptionAddMission);
            addPerdiemLayout = viewMenu.FindViewById<LinearLayout>(Resource.Id.layBottomOptionAddPerdiem);
            addVirtualCardLayout = viewMenu.FindViewById<LinearLayout>(Resource.Id.layBottomOptionAddVirtualCard);

            // The circular ripple backgrounds are set only on API 21 and above; older versions
            // keep the layout's own backgrounds.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                bottomTitleSheetTakePicture.SetBackgroundResource(Resource.Drawable.material_ripple_effect_circular);
                bottomTitleSheetAddInvoice.SetBackgroundResource(Resource.Drawable.material_ripple_effect_circular);
                addFKLayout.SetBackgroundResource(Resource.Drawable.material_ripple_effect_circular);
                addMissionLayout.SetBackgroundResource(Resource.Drawable.material_ripple_effect_circular);
                addPerdiemLayout.SetBackgroundResource(Resource.Drawable.material_ripple_effect_circular);
                addVirtualCardLayout.SetBackgroundResource(Resource.Drawable.material_ripple_effect_circular);
            }

            // Runs after the option fields are assigned, so the null guard in
            // RefreshBottomSheetViews passes.
            RefreshBottomSheetViews();

            bottomTitleSheetTakePicture.Click += (a, b) =>
            {
                ViewModel.AppCenterTrackEvent("Take Picture.Add.Button.Clicked");
                ((SlidingMenuActivity)Activity).TakePictureWithNewInvoice();
            };

            bottomTitleSheetAddInvoice.Click += (a, b) =>
            {
                ViewModel.AppCenterTrackEvent("Invoice.Add.Button.Clicked");
                NavigateToAddInvoicePage();
            };

            addFKLayout.Click += (a, b) =>
            {
                ViewModel.AppCenterTrackEvent("Mileage.Add.Button.Clicked");
                NavigateToMileagePage();
            };

            addMissionLayout.Click += (a, b) =>
            {
                ViewModel.AppCenterTrackEvent("Mission.Add.Button.Clicked");
                NavigateToMissionPage();
            };

            addPerdiemLayout.Click += (a, b) =>
            {
                ViewModel.AppCenterTrackEvent("Perdiem.Add.Button.Clicked");
                NavigateToPerdiemPage();
            };

            addVirtualCardLayout.Click += (a, b) =>
            {
                ViewModel.AppCenterTrackEvent("VirtualCard.Add.Button.Clicked");
                NavigateToVirtualCardPage();
            };
        }

        private void RefreshBottomSheetViews()
        {
            // These views exist only after InitBottomSheet, so nothing is done when called
            // earlier.
            if (addFKLayout != null && addPerdiemLayout != null)
            {
                // Each row's visibility follows a view model permission check that runs again on
                // every call, so OnResume picks up permission changes.
                if (!ViewModel.Current.UserCanAddMileage())
                {
                    addFKLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                    addFKLayout.Visibility = ViewStates.Visible;
                }
                if (ViewModel.Current.UserCanAddOrUpdatePerdiemFromMobile())
                {
                    addPerdiemLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    addPerdiemLayout.Visibility = ViewStates.Gone;
                }
                if (ViewModel.Current.UserCanSeeVirtualCardsMenu())
                {
                    addVirtualCardLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    addVirtualCardLayout.Visibility = ViewStates.Gone;
                }

                // Mission creation is hidden when the user is a mission order container; the
                // assign action is hidden for the same case.
                if (ViewModel.Current.IsMissionOrderContainer())
                {
                    addMissionLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                    addMissionLayout.Visibility = ViewStates.Visible;
                }
            }
        }

        public void InitInvoiceFilters()
        {
            // A new list replaces the old one on each call: InProgress sits at position 0 and None
            // is last at position 8, nine entries in all.
            listInvoiceStateFilter = new List<KeyValuePair<InvoiceStateFilter, string>>();
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.InProgress, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.inProgress")));
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.Submitted, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.Submitted")));
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.InValidation, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.InValidation")));
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.Approved, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.Approved")));
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.ValidatedAndExported, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.ValidatedAndExported")));
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.Closed, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.closed")));
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.Rejected, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.Rejected")));
            listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.Unassigned, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.unassigned")));
			listInvoiceStateFilter.Add(new KeyValuePair<InvoiceStateFilter, string>(InvoiceStateFilter.None, ViewModel.Current.Localization.GetLocalizedString("invoice.filter.state.none")));
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// A new view gets its own Refresh handler here, and each pull calls RefreshData.
			if (swipeRefreshLayout != null)
			{
				swipeRefreshLayout.Refresh += (sender, e) =>
				{
					RefreshData();
				};
			}
		}

	    private void NavigateToAddInvoicePage()
	    {
		    // No "Guid" extra is added, unlike in OnListItemClick, which passes one to open an
		    // existing invoice.
		    Intent i = new Intent(Activity, typeof(AddInvoiceActivity));
	        StartActivity(i);
	    }

	    private void NavigateToMileagePage()
	    {
		    // Opens the mileage form, again without the "Guid" extra that OnListItemClick adds.
		    Intent i = new Intent(Activity, typeof(AddMileageActivity));
	        StartActivity(i);
	    }

	    private void NavigateToMissionPage()
	    {
	        // Opens the mission creation form.
	        Intent i = new Intent(Activity, typeof(AddMissionActivity));
	        StartActivity(i);
        }

        private void NavigateToPerdiemPage()
        {
            // Users with neither per diem kind get no action from this menu entry.
            if (ViewModel.Current.UserHasGermanPerdiem())
            {
                Intent i = new Intent(Activity, typeof(AddOrUpdatePerdiemActivity));
                // KeyIsNewItem is passed as true for this entry.
                i.PutExtra("KeyIsNewItem", true);
                StartActivity(i);
            }
            else if (ViewModel.Current.UserHasIEGPerdiem())
            {
                Intent i = new Intent(Activity, typeof(WebViewActivity));
                // The web view loads a relative portal path with the isFromMobile flag in its
                // query string.
                i.PutExtra("RedirectionPath", "/Portal/#/AddPerdiemFromMobile?isFromMobile=true");
                i.PutExtra("PageTitle", ViewModel.Current.Localization.GetLocalizedString("perDiem.title"));
                // Started for a result under request code 114, which OnActivityResult uses to
                // trigger a sync.
                StartActivityForResult(i, Constants.PerdiemWebViewRequestCode);
            }
        }

        private void NavigateToVirtualCardPage()
        {
            // The source value tags where the budget flow was started from.
            ViewModel.NavigationService.NavigateToBudget(addBudgetSource: AddBudgetSourceEnum.ProfilEmptyState, context: Activity);
        }

        void OnTextNoInvoiceClick(object sender, EventArgs e)
        {
            // Photo capture starts only when a default mission exists; otherwise the tap only
            // writes a trace log and the user sees nothing.
            if (ViewModel.Current.IsDefaultMissionAvailable())
            {
                ((SlidingMenuActivity)Activity).TakePictureWithNewInvoice();
                ViewModel.AppCenterTrackEvent("Invoice.Add.SmartScan.FirstInvoice.Button.Click");
            }
            else
            {
                Logger.Trace("No default misssion available");
            }
        }

        void OnAddInvoiceClick(object sender, EventArgs e)
        {
            NavigateToAddInvoicePage();
        }

        void OnSpinnerFilterSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // SelectedItem is null while the spinner has no adapter items, and then nothing
            // happens.
            if (spinnerFilter.SelectedItem != null)
            {
                string selectedInvoiceState = spinnerFilter.SelectedItem.ToString();

                // The filter is found by its displayed label, so two filters with the same
                // localized text would resolve to the first one.
                ViewModel.SelectedFilter = listInvoiceStateFilter.FirstOrDefault(x => x.Value == selectedInvoiceState).Key;

                // Shows the closed-invoices help dialog when Closed has just been chosen and it
                // has not yet been shown for this view.
                ShowAlertHelpClosedInvoices(ref doNotShowClosedInvoicesAlertDialog);

                var unfilteredInvoices = ViewModel.Current.GetFiltredInvoices(ViewModel.SelectedFilter, false);

                // On position 0 the list is rebuilt only when the invoices have changed, since
                // selecting the first filter also fires when the spinner adapter is set in
                // ReloadListView; other positions always rebuild.
                if ((e.Position == 0 && !unfilteredInvoices.Select(i => i.Id).SequenceEqual(myListInvoice.Select(i => i.Id))) || e.Position != 0)
                {
                    // Example: the spinner fires position 0 after a reload with the same invoice
                    // ids in the same order, so this block is skipped; picking Submitted at
                    // position 1 always rebuilds.
                    myListInvoice = unfilteredInvoices;
                    SetListView();
                    // The swipe listener is given the new list so swipe actions index the rows now
                    // shown, and its callback reloads after an action.
                    listView.OnMenuItemClickListener = new InvoiceMenuItemClickListener(myListInvoice, Activity, () => { ReloadListView(); });
                }
            }
        }

        void SetListView()
        {
            // A new adapter with the check flag false is bound, so any earlier check marks are
            // gone.
            CustomAdapter<ExtendedInvoice> adapter = new CustomAdapter<ExtendedInvoice>(Activity, myListInvoice, false);
            listView.Adapter = adapter;
            // Hides the no-invoice message that ReloadListView shows when there are no invoices at
            // all.
            rs.FindViewById(Resource.Id.tv_noInvoiceMessage).Visibility = ViewStates.Gone;
            listView.Visibility = ViewStates.Visible;
            rs.Click -= OnAddInvoiceClick;
        }

        /// <summary>
        /// The ref flag is set whatever the user picks in the dialog; any lasting preference under
        /// "ShowNoClosedInvoicesMessageKey" is kept by ShowDoNotAskMeAgainDialog.
        /// </summary>
        public void ShowAlertHelpClosedInvoices(ref bool doNotShowClosedInvoicesAlertDialog)
        {
            if (ViewModel.SelectedFilter == InvoiceStateFilter.Closed && !doNotShowClosedInvoicesAlertDialog)
            {
                ViewModel.Current.Device.ShowDoNotAskMeAgainDialog("ShowNoClosedInvoicesMessageKey", Activity);
                doNotShowClosedInvoicesAlertDialog = true;
            }
        }

        void ReloadListView()
        {
            // Activity is null when the fragment is detached; the view work is then skipped, but
            // the online check below still runs.
            if (Activity != null)
            {
                // A fresh ArrayAdapter is built from the labels on each reload; setting it resets
                // the spinner, which is why the stored filter is selected again next.
                ArrayAdapter<string> dataAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.invoice_spinner_item, (listInvoiceStateFilter.Select(x => x.Value).ToList()));
                dataAdapter.SetDropDownViewResource(Resource.Layout.invoice_spinner_dropdown_item);
                spinnerFilter.Adapter = dataAdapter;
                // Selecting the stored filter keeps the user's choice when the spinner adapter is
                // rebuilt; if the filter is not in the list, FindIndex gives -1.
                spinnerFilter.SetSelection(listInvoiceStateFilter.FindIndex(f => f.Key == ViewModel.SelectedFilter));

                ShowAlertHelpClosedInvoices(ref doNotShowClosedInvoicesAlertDialog);

                // The list is read for the stored filter here, as OnSpinnerFilterSelected does, so
                // both paths bind the same data.
                myListInvoice = ViewModel.Current.GetFiltredInvoices(ViewModel.SelectedFilter, false);

                // The "no invoice" message is shown only when both the current filter and the
                // unfiltered list are empty; an empty filtered result alone shows the list's empty
                // view.
                if (myListInvoice != null && myListInvoice.Count == 0 && ViewModel.Current.GetFiltredInvoices(InvoiceStateFilter.None, false).Count == 0)
                {
                    rs.FindViewById(Resource.Id.tv_noInvoiceMessage).Visibility = ViewStates.Visible;
                    listView.Visibility = ViewStates.Gone;
                    rs.FindViewById(Resource.Id.emptyList).Visibility = ViewStates.Gone;
                    return;
                }

                SetListView();
                // A new swipe menu creator is set on each reload, next to the listener below.
                MySwipeMenuCreator creator = new MySwipeMenuCreator(Activity);
                listView.MenuCreator = creator;
                // The swipe menu listener gets the list as it is now, so it is rebuilt on every
                // reload to follow the new myListInvoice.
                listView.OnMenuItemClickListener = new InvoiceMenuItemClickListener(myListInvoice, Activity, () => { ReloadListView(); });
            }
            // The offline toast appears on every reload while offline, including each OnStart and
            // each model change.
            if (!ViewModel.Current.IsOnline())
            {
                ViewModel.Current.Device.ShowToast(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"), "", ToastState.ERROR, Activity);
            }
        }

        async void RefreshData()
        {
            if (ViewModel.Current != null)
            {
                // The sync runs before the filters are rebuilt and the list reloaded, so the
                // reload reads the synced data.
                await ViewModel.Current.Sync(Activity.RunOnUiThread, Activity);
                InitInvoiceFilters();
            }
			ReloadListView();
			// The spinner is stopped even when no view model exists, so the pull-to-refresh
			// indicator never stays on.
			if (swipeRefreshLayout != null)
				swipeRefreshLayout.Refreshing = false;
        }

        protected void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Positions reported by the list include the header views (the filter spinner header),
            // so the header count is subtracted to index into myListInvoice; without it every tap
            // would open the wrong invoice.
            var itemViewPosition = e.Position - listView.HeaderViewsCount;
            // A tap on the header gives a negative index and is ignored; example: with one header,
            // position 3 maps to invoice index 2.
            if (itemViewPosition < 0)
                return;
            var clickedItem = myListInvoice[itemViewPosition];

            if (listView.ChoiceMode == ChoiceMode.Multiple)
            {
                CheckInvoiceItem(clickedItem, itemViewPosition);
            }
            else
            {
                Intent i;
                // Mileage items open the mileage form and all others open the invoice form; the
                // Guid extra names the item to edit.
                if (clickedItem.IsMileage )
                    i = new Intent(Activity, typeof(AddMileageActivity));
                else
                    i = new Intent(Activity, typeof(AddInvoiceActivity));
                i.PutExtra("Guid", clickedItem.Id.ToString());
                
                StartActivity(i);
            }
        }

        protected void OnListItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (listView.ChoiceMode != ChoiceMode.Multiple)
            {
                // The raw position is reduced by the header count; a long press on the filter
                // header gives a negative index, which DoMultiChek rejects.
                DoMultiChek(e.Position - listView.HeaderViewsCount);
            }
        }

        protected void missionListToAdd_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The missions list has no header, so the tapped position indexes the adapter
            // directly.
            CustomAdapter<ExtendedMission> itemMiisionsFilteredAdapter = missionListView.Adapter as CustomAdapter<ExtendedMission>;
            if (itemMiisionsFilteredAdapter != null)
            {
                missionToAdd = itemMiisionsFilteredAdapter[e.Position];
                // The assign button is made visible here, once a mission has been chosen.
                btnAssignInvoices.Visibility = ViewStates.Visible;
            }
        }

        protected void OnClickBtnAssignInvoices(object sender, EventArgs e)
        {
            if (selectedInvoices != null && missionToAdd != null)
            {
                // Counts the selected invoices already in the chosen mission: none are assigned
                // directly, all gives a notice, and some asks to continue.
                var selectedInvoicesIncludedInMissionToAssign = selectedInvoices.Where(invoiceToAdd => invoiceToAdd.Mission_Id == missionToAdd.Id).Count();
                if (selectedInvoicesIncludedInMissionToAssign == 0)
                {
                    AddSelectedInvoicesToMission();
                }
                else if (selectedInvoicesIncludedInMissionToAssign == selectedInvoices.Count)
                {
                    ViewExtensions.DisplayAlertDialog(selectedInvoicesIncludedInMissionToAssign > 1 ? ViewModel.Current.Localization.GetLocalizedString("invoice.assignToMission.exist.plural") : ViewModel.Current.Localization.GetLocalizedString("invoice.assignToMission.exist.singular"));
                }
                else if (selectedInvoicesIncludedInMissionToAssign < selectedInvoices.Count)
                {
                    // Example: with three selected and one already in the mission, the singular
                    // text gets 3; with two already there, the plural text gets 2 and 3. Continue
                    // assigns all of them, and Cancel leaves the dialog open.
                    String message = selectedInvoicesIncludedInMissionToAssign > 1 ? ViewModel.Current.Localization.GetLocalizedString("invoice.assignToMission.restriction.plural", selectedInvoicesIncludedInMissionToAssign, selectedInvoices.Count) : ViewModel.Current.Localization.GetLocalizedString("invoice.assignToMission.restriction.singular", selectedInvoices.Count);
                    ViewModel.Current.Device.ShowChoiceMessage(string.Empty, message, ViewModel.Current.Localization.GetLocalizedString("choice.continue"), ViewModel.Current.Localization.GetLocalizedString("choice.cancel"), null, Activity, () => { AddSelectedInvoicesToMission(); });
                }
            }
        }

        private void CreateMissionsDialog()
        {
            // Called on each entry into selection mode, so the mission list reflects the editable
            // missions at that moment.
            missionsDialog = new Dialog(Activity);
            missionsDialog.Window.Attributes.Gravity = GravityFlags.Center;
            // Android needs RequestFeature to run before SetContentView, so this order must be
            // kept.
            missionsDialog.Window.RequestFeature(WindowFeatures.NoTitle);
            missionsDialog.SetContentView(Resource.Layout.add_assign_invoice_to_mission);
            missionsDialog.FitWhithScreenWidht();
            // The window animation is given as a raw resource id, which must match a style in the
            // built resources.
            missionsDialog.Window.Attributes.WindowAnimations = 2131886324;

            // The first child of the content frame is the inflated dialog layout, and it is
            // localized and themed here.
            ViewGroup viewMissions = (ViewGroup)((ViewGroup)missionsDialog.FindViewById(Android.Resource.Id.Content)).GetChildAt(0);
            viewMissions.LocalizeTextViews();
            viewMissions.SetFontAndApplyTheme(Activity);

            btnAssignInvoices = missionsDialog.FindViewById<ImageView>(Resource.Id.imgAssignInvoicesToMission);
            btnAssignInvoices.Click += OnClickBtnAssignInvoices;
            missionListView = missionsDialog.FindViewById<ListView>(Resource.Id.lstMissionsFiltered);
            missionListView.ItemClick += missionListToAdd_ItemClick;
            // Personal missions are left out, so invoices can only be assigned to other mission
            // types.
            missionListView.Adapter = new CustomAdapter<ExtendedMission>(Activity, ViewModel.Current.GetEditableMissions().Where(m => m.MissionType != MissionType.Personal).ToList(), false);
        }

        private void DoMultiChek(int position)
        {
            // A negative position means the long press landed on the header row, so selection mode
            // is not entered.
            if (position >= 0)
            {
                // The dialog is ready before the assign action can be chosen, since
                // OnOptionsItemSelected only shows it when it is not null.
                CreateMissionsDialog();
                //Change list view to multi selection mode
                listView.Adapter = new CustomAdapter<ExtendedInvoice>(Activity, myListInvoice, true);
                listView.ChoiceMode = ChoiceMode.Multiple;
                spinnerFilter.Visibility = ViewStates.Gone;
                // Tells the list to refresh rows later, after the switch to the checkable adapter.
                listView.DeferNotifyDataSetChanged();
                // The item pressed is checked right away so the selection starts with it and the
                // menu actions become enabled.
                CheckInvoiceItem(myListInvoice[position], position);
                // With its defaults this shows the action items and the selection title.
                RefreshActionBar();
            }
        }

        /// <summary>
        /// position is a data index with the header already taken off, which matches the adapter's
        /// Toggle; example: long-pressing the second invoice toggles index 1 and the count becomes
        /// 1.
        /// </summary>
        private void CheckInvoiceItem(ExtendedInvoice itemInvoice, int position)
        {
            // ListView wraps the adapter, so the CustomAdapter holding the check state is reached
            // through WrappedAdapter; if the wrapping differs, nothing toggles and the menu stays
            // as it was.
            SwipeMenuAdapter swipeMenuAdapter = listView.Adapter as SwipeMenuAdapter;
            var customAdapter = swipeMenuAdapter?.WrappedAdapter as CustomAdapter<ExtendedInvoice>;
            if (customAdapter != null)
            {
                customAdapter.Toggle(position);
                // The action buttons are enabled only while at least one invoice is checked.
                SetEnabledMenuItems(customAdapter.CheckedItemsCount > 0);
                RefreshTitle();
            }
        }

        /// <summary>
        /// In selection mode the host's own items are hidden and the bar gets the hamburger icon on
        /// a dark blue background; otherwise the host's icons come back, with the send icon and the
        /// company primary colour.
        /// </summary>
        private void RefreshActionBar(bool isOnExit = false, bool isCheckMode = true)
        {
            SlidingMenuActivity slidingMenuActivity = Activity as SlidingMenuActivity;
            if (slidingMenuActivity != null)
            {
                var iconResourceId = Resource.Drawable.ic_menu_hamburger;
                var background = ContextCompat.GetDrawable(Activity, Resource.Color.profile_darkshap_blue);
                if (isCheckMode)
                    slidingMenuActivity.HideMenuItems();
                else
                {
                    slidingMenuActivity.VerifyActionBarIcons();
                    iconResourceId = Resource.Drawable.header_send_icon;
                    background = new ColorDrawable(Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor));
                }

                AppCompatActivity appCompatActivity = Activity as AppCompatActivity;
                if (appCompatActivity != null)
                {
                    appCompatActivity.SupportActionBar.SetBackgroundDrawable(background);
                    // SetHomeAsUpIndicator is applied only above API 16.
                    if (Android.OS.Build.VERSION.SdkInt > Android.OS.BuildVersionCodes.JellyBean)
                        appCompatActivity.SupportActionBar.SetHomeAsUpIndicator(iconResourceId);
                }
            }
            // The assign item is created only for non–mission order containers, so it may be null
            // and is accessed with a null check.
            actionBarAssignInvoicesToMission?.SetVisible(isCheckMode && !ViewModel.Current.IsMissionOrderContainer());
            // These three items are dereferenced without a null check, so OnCreateOptionsMenu must
            // have run before this is called.
            actionBarDeleteInvoices.SetVisible(isCheckMode);
            actionBarDuplicateInvoices.SetVisible(isCheckMode);
            actionBarSendInvoices.SetVisible(isCheckMode);
            // isOnExit is passed on so that leaving the screen shows the dashboard title.
            RefreshTitle(isOnExit);
        }

        /// <summary>
        /// Picks one of three titles: the dashboard title on exit, a count of checked items in
        /// selection mode, or the plain list title.
        /// </summary>
        private void RefreshTitle(bool isOnExit = false)
        {
            var appCompatActivity = Activity as AppCompatActivity;
            if (appCompatActivity != null)
            {
                if (!isOnExit)
                {
                    if(listView.ChoiceMode == ChoiceMode.Multiple)
                    {
                        SwipeMenuAdapter swipeMenuAdapter = listView.Adapter as SwipeMenuAdapter;
                        if (swipeMenuAdapter?.WrappedAdapter is CustomAdapter<ExtendedInvoice> adapter)
                            appCompatActivity.SupportActionBar.Title = ViewModel.Current.Localization.GetLocalizedString("invoice.list.title.count", adapter.CheckedItemsCount);
                    }
                    else
                        appCompatActivity.SupportActionBar.Title = ViewModel.Current.Localization.GetLocalizedString("invoice.list.title");
                }
                else
                    appCompatActivity.SupportActionBar.Title = ViewModel.Current.Localization.GetLocalizedString("main.menu.dashboard");
            }
        }

        private void AddSelectedInvoicesToMission()
        {
            // The view model receives the current selection and the chosen mission; the dialog is
            // then closed and the fragment leaves selection mode with a reload.
            ViewModel.Current.AddInvoicesToMission(Activity.RunOnUiThread, selectedInvoices, missionToAdd, Activity);
            missionsDialog.Dismiss();
            CancelMultiCheck();
        }

        private void SetEnabledMenuItems(bool isEnabled)
        {
            // The assign item may be null, hence the null-conditional call; the other three always
            // exist after OnCreateOptionsMenu.
            actionBarAssignInvoicesToMission?.SetEnabled(isEnabled);
            actionBarDeleteInvoices.SetEnabled(isEnabled);
            actionBarDuplicateInvoices.SetEnabled(isEnabled);
            actionBarSendInvoices.SetEnabled(isEnabled);
            // The delete icon is dimmed to show it is disabled, since its icon alone is shown in
            // the action bar.
            if (isEnabled)
                actionBarDeleteInvoices.Icon.SetAlpha(255);
            else
                actionBarDeleteInvoices.Icon.SetAlpha(130);
        }

        async void DuplicateInvoices()
        {
            if (ViewModel.Current.IsOnline())
            {
                // Builds one input per selected invoice id for the server call.
                List<InvoiceToDuplicateInput> invoiceToDuplicateInputList = new List<InvoiceToDuplicateInput>();
                // Several invoices are duplicated on the server in one call; a single invoice
                // opens the duplication screen instead.
                if (selectedInvoices.Count > 1)
                {
                    foreach (ExtendedInvoice invoice in selectedInvoices)
                        invoiceToDuplicateInputList.Add(new InvoiceToDuplicateInput(invoice.Id));

                    BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>> response = await ViewModel.Current.DuplicateInvoices(invoiceToDuplicateInputList, Activity);
                    // Partial success with ignored invoices opens the problems page; every other
                    // outcome syncs.
                    if(response != null && response.IsPartialSuccess && response.ResultItem?.IgnoredElements?.IsNullOrEmpty() == false)
                        ViewModel.NavigationService.NavigateTo("InvoicesProblems", response.ResultItem);
                    else
                        await ViewModel.Current.Sync(Activity.RunOnUiThread, Activity);
                }
                else if (selectedInvoices.Count == 1)
                {
                    Intent intent = new Intent(Activity, typeof(InvoiceDuplicationActivity));
                    // With exactly one entry, SingleOrDefault returns it, and it is passed as JSON
                    // to the duplication screen.
                    intent.PutExtra("invoiceToDuplicate", selectedInvoices.SingleOrDefault().ToSerializedString(SerializationType.Json));
                    StartActivity(intent);
                }
            }
            else
            {
                ViewModel.Current.Device.ShowToast(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"), "", ToastState.ERROR, Activity);
                // When offline, the user is told and the fragment leaves selection mode, or
                // toggles the side menu when not in that mode.
                ResetListViewMode();
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            // Delete is shown as an icon when there is room and uses a raw drawable id; the others
            // go to the overflow, and the 0 passed for them means no icon.
            actionBarDeleteInvoices = AddMenuItem(actionBarDeleteInvoices, ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete"), menu, ShowAsAction.IfRoom, 2131230926);
            if (!ViewModel.Current.IsMissionOrderContainer())
            {
                // The assign item is added only for users who are not mission order containers,
                // matching the hidden mission option in the bottom sheet.
                actionBarAssignInvoicesToMission = AddMenuItem(actionBarAssignInvoicesToMission, ViewModel.Current.Localization.GetLocalizedString("invoice.list.assign"), menu, ShowAsAction.IfRoom, 0);
            }
            actionBarDuplicateInvoices = AddMenuItem(actionBarDuplicateInvoices, ViewModel.Current.Localization.GetLocalizedString("appBar.list.duplicate.multipleDuplication"), menu, ShowAsAction.Never, 0);
            actionBarSendInvoices = AddMenuItem(actionBarSendInvoices, ViewModel.Current.Localization.GetLocalizedString("appBar.list.sendToValidation"), menu, ShowAsAction.Never, 0);
        }

        /// <summary>
        /// The menuItem argument is overwritten, so only the returned item matters; every item
        /// starts hidden until selection mode shows it.
        /// </summary>
        public IMenuItem AddMenuItem(IMenuItem menuItem, string keyMessage, IMenu menu, ShowAsAction actionEnum, int icon)
        {
            menuItem = menu.Add(keyMessage);
            if (icon != 0)
                menuItem.SetIcon(icon);
            menuItem.SetShowAsAction(actionEnum);
            menuItem.SetVisible(false);
            return menuItem;
        }

        private void ResetListViewMode()
        {
            // This also serves the Home button: in selection mode it leaves that mode, and
            // otherwise it opens or closes the side menu.
            if (listView.ChoiceMode == ChoiceMode.Multiple)
            {
                CancelMultiCheck();
            }
            else
            {
                (Activity as SlidingMenuActivity).ToggleMenu();
            }
        }

        /// <summary>
        /// Read-only invoices can still be deleted while undefined or in progress.
        /// </summary>
        public bool ShouldNotAllowDelete(ExtendedInvoice invoice)
        {
            // Example: a read-only Approved invoice returns true and blocks the whole delete; a
            // read-only InProgress invoice returns false.
            return invoice.IsReadOnly &&
                   invoice.State != InvoiceState.Undefined &&
                   invoice.State != InvoiceState.InProgress;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                ResetListViewMode();
            }
            else if (item.TitleFormatted != null && selectedInvoices != null)
            {
                selectedInvoices.Clear();
                SwipeMenuAdapter swipeMenuAdapter = listView.Adapter as SwipeMenuAdapter;
                // The selection is rebuilt from the adapter's checked positions each time a menu
                // action is chosen, so selectedInvoices always mirrors the check marks at that
                // moment.
                if (swipeMenuAdapter?.WrappedAdapter is CustomAdapter<ExtendedInvoice> adapter)
                {
                    for (int i = 0; i < adapter.Count; i++)
                    {
                        if (adapter.CheckedItems.Get(i, false))
                            selectedInvoices.Add(adapter[i]);
                    }
                }

                // Actions are identified by comparing the item title with the localized string, so
                // a menu title and its comparison key must come from the same localization key or
                // the action is ignored.
                if (item.TitleFormatted.ToString().Equals(ViewModel.Current.Localization.GetLocalizedString("invoice.list.assign"), StringComparison.OrdinalIgnoreCase))
                {
                    if (missionsDialog != null)
                    {
                        // Assigning is refused if any selected invoice is read-only; nothing is
                        // assigned in that case.
                        if (selectedInvoices != null && selectedInvoices.Any(invoice => invoice.IsReadOnly))
                        {
                            ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("invoice.readOnly.assign"));
                        }
                        else
                        {
                            missionsDialog.ShowSafe(Activity);
                        }
                    }
                }
                else if (item.TitleFormatted.ToString().Equals(ViewModel.Current.Localization.GetLocalizedString("appBar.list.delete"), StringComparison.OrdinalIgnoreCase))
                {
                    if (ViewModel.Current.IsOnline())
                    {
                        // Checks run in order, read-only state first, then linked transactions,
                        // and only then the confirmation; each refusal leaves selection mode on.
                        if (selectedInvoices != null && selectedInvoices.Any(invoice => ShouldNotAllowDelete(invoice)))
                        {
                            ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("invoice.readOnly.delete"));
                        }
                        else if (ViewModel.Current.CannotDeleteInvoicesWithTransactions(selectedInvoices))
                        {
                            ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("invoice.transaction.delete"));
                        }
                        else
                        {
                            // The plural text gets the count; example: three selected gives the
                            // plural text with 3.
                            var message = selectedInvoices.Count > 1
                                ? ViewModel.Current.Localization.GetLocalizedString("invoice.form.deleteMessage.plural", selectedInvoices.Count)
                                : ViewModel.Current.Localization.GetLocalizedString("invoice.form.deleteMessage");
                            ViewModel.Current.Device.ShowChoiceMessage(string.Empty, message, ViewModel.Current.Localization.GetLocalizedString("choice.yes"), ViewModel.Current.Localization.GetLocalizedString("choice.no"), null, Activity, () =>
                            {
                                List<ABindableWithSyncStateAndReadOnly> selectedInvoicesToDelete = new List<ABindableWithSyncStateAndReadOnly>();
                                foreach (ExtendedInvoice invoice in selectedInvoices)
                                    selectedInvoicesToDelete.Add(invoice);
                                // Deletion and the exit from selection mode run only when the user
                                // confirms with yes.
                                ViewModel.Current.DeleteItems(Activity.RunOnUiThread, selectedInvoicesToDelete, Activity);
                                CancelMultiCheck();
                            });
                        }
                    }
                    else
                    {
                        ViewModel.Current.Device.ShowToast(ViewModel.Current.Localization.GetLocalizedString("exception.form.internetError"), "", ToastState.ERROR, Activity);
                        ResetListViewMode();
                    }
                }
                else if (item.TitleFormatted.ToString().Equals(ViewModel.Current.Localization.GetLocalizedString("appBar.list.duplicate.multipleDuplication"), StringComparison.OrdinalIgnoreCase))
                {
                    // Duplication is refused if any selected invoice cannot be duplicated.
                    if(selectedInvoices == null || selectedInvoices.Any(invoice => !invoice.IsDuplicable))
                    {
                        // The alert text is formatted with the localized Ready and Validated state
                        // names.
                        UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("invoice.duplicate.alertNotification", ViewModel.Current.Localization.GetLocalizedString("invoice.State.Ready"), ViewModel.Current.Localization.GetLocalizedString("invoice.State.Validated")));
                    }
                    else
                    {
                        DuplicateInvoices();
                        // Selection mode is left right away, without waiting for DuplicateInvoices
                        // to finish; it already holds its own selectedInvoices list.
                        CancelMultiCheck();
                    }
                }
                else if (item.TitleFormatted.ToString().Equals(ViewModel.Current.Localization.GetLocalizedString("appBar.list.sendToValidation"), StringComparison.OrdinalIgnoreCase))
                {
                    // An empty selection shows the same message as a refused duplication.
                    if (selectedInvoices.IsNullOrEmpty())
                    {
                        ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("invoice.duplicate.alertNotification", ViewModel.Current.Localization.GetLocalizedString("invoice.State.Ready"), ViewModel.Current.Localization.GetLocalizedString("invoice.State.Validated"))); 
                    }
                    else if (ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
                    {
                         // Not awaited; the send screen opens later once preparation returns.
                         PrepareMissionForSelectedInvoicesAsync(selectedInvoices);
                    }
                    else
                    {
                        ViewExtensions.DisplayAlertDialog(ViewModel.Current.Localization.GetLocalizedString("exception.client.unknownError"));
                    }
                }
            }
            // The base handler is called for every item and its result is returned.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The parameter has the same name as the field and receives that same list.
        /// </summary>
        private async void PrepareMissionForSelectedInvoicesAsync(List<ExtendedInvoice> selectedInvoices)
        {
            InvoicesToPrepare invoicesToPrepare = await ViewModel.Current.PrepareMission(selectedInvoices, Activity.RunOnUiThread, Activity);
            // A null result, or one with nothing to prepare and nothing to ignore, opens no screen
            // and leaves selection mode as it was.
            if (invoicesToPrepare != null)
            {
                // The send screen opens only when there is a mission to prepare or invoices to
                // ignore.
                if (!invoicesToPrepare.InvoicesToIgnore.IsNullOrEmpty() || !invoicesToPrepare.MissionToPrepare.IsNullOrEmpty())
                {
                    Intent intent = new Intent(Activity, typeof(QuickSendInvoicesToValidationActivity));
                    intent.PutExtra("KeyInvoicesToPrepare", invoicesToPrepare.ToSerializedString(SerializationType.Json));
                    Activity.StartActivity(intent);
                    // isOnExit is true because another screen is opening, so the list is not
                    // reloaded here.
                    CancelMultiCheck(true);
                }
          }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Handlers are detached here only in selection mode; OnStop detaches them otherwise.
            if (listView.ChoiceMode == ChoiceMode.Multiple)
            {
                CancelMultiCheck(true);
                DetachEventHandlers();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            DetachEventHandlers();
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect on a C# event, so this can run
        /// more than once.
        /// </summary>
        private void DetachEventHandlers()
        {
            listView.ItemClick -= OnListItemClick;
            listView.ItemLongClick -= OnListItemLongClick;
            ViewModel.Current.ModelChanged -= ReloadListView;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Handlers attached here are removed in OnStop, keeping them to one subscription per
            // start.
            listView.ItemClick += OnListItemClick;
            listView.ItemLongClick += OnListItemLongClick;
            ViewModel.Current.ModelChanged += ReloadListView;
            // Reloading on each start makes the list match the model, which may have changed while
            // the handlers were detached.
            ReloadListView();
        }
    }
}
