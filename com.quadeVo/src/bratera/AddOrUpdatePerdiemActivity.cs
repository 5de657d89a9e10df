/*
 * Hosts per diem editing as a tabbed pager: a trip steps tab, plus a daily allowances tab for
 * existing items only. OnCreate reads the intent extras (new-item flag, invoice id, serialized
 * expenses), builds the pager, then creates the trip steps helper and the per diem helper that
 * depends on it. Swiping toward daily allowances while the trip steps edit alert applies snaps
 * back to steps and raises an alert; answering yes opens OptionsDialog. A finished edit returns
 * JSON expenses and a formatted value to the caller. Company theme changes are observed from
 * OnCreate until OnDestroy.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using com.quadevo.bratera.CustomWidget;
using com.quadeVo;
using Bratera.Device;
using Google.Android.Material.Tabs;
using Java.Lang;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Helpers.Interfaces;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.PerDiem;
using ThemableViews;
using AndroidFragment = AndroidX.Fragment.App.Fragment;
using NoteDeFraisPortable.Mobile.Utils;
using AndroidX.AppCompat.Widget;
using Bratera.Helpers;
using Android.Views;
using Android.OS;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using AndroidRes = Android.Resource;
using Bratera.Service.Common;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.Bratera.Main.AppCompat", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddOrUpdatePerdiemActivity : AppCompatActivity, CustomViewPager.IOnPageChangeListener, IThemableView
    {
        /// <summary>
        /// A ViewPager subclass whose SwipeLocked flag is set by ToggleEditMode.
        /// </summary>
        CustomViewPager viewPager;
        TabLayout tabLayout;
        /// <summary>
        /// These indices follow the order in which SetupViewPager adds fragments. Index 1 exists
        /// only when IsNewItem is false.
        /// </summary>
        public readonly int StepsFragmentIndex = 0, DailyExpensesFragmentIndex = 1;
        AndroidX.AppCompat.Widget.Toolbar toolbar { get; set; }

        /// <summary>
        /// Set from the "KeyIsNewItem" extra and false when it is absent. A new item hides the tab
        /// layout and has no daily allowances tab.
        /// </summary>
        public bool IsNewItem;
        public PerdiemMobileHelper PerdiemHelper;
        public TripStepsMobileHelper TripStepsHelper;
        /// <summary>
        /// Stays null when the "KeyInvoiceId" extra is missing or does not parse as a Guid.
        /// </summary>
        public Guid? InvoiceId;

        public Dialog OptionsDialog;

        /// <summary>
        /// Used in PopupMenu to dismiss when a user reopens the options popup.
        /// </summary>
        public bool UserCalledDailyExpensesPage;

        /// <summary>
        /// Expenses passed in through "KeyPerdiemExpenses". When not null they replace the helper's
        /// expenses before SetUpPerDiemExpenses runs.
        /// </summary>
        private PerDiemExpenses upatedPerdiemExpenses;
        private Invoice invoice;
        PerdiemViewPagerAdapter viewPagerAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AddOrUpdatePerdiem);

            toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarPerdiem);
            tabLayout = FindViewById<TabLayout>(Resource.Id.tabLayout);
            viewPager = FindViewById<CustomViewPager>(Resource.Id.viewPager);

            // Paired with IgnoreThemeChanges in OnDestroy.
            ViewModel.Current.CompanyThemeHandler.ObserveThemeChanges(this);
            SetSupportActionBar(toolbar);
            SupportActionBar.Title = ViewModel.Current.Localization.GetLocalizedString("perDiem.title");
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                SupportActionBar.Elevation = 0;
            }

            if (this.Intent.HasExtra("KeyIsNewItem"))
            {
                this.IsNewItem = this.Intent.GetBooleanExtra("KeyIsNewItem", false);
            }
            else
            {
                this.IsNewItem = false;
            }

            if (this.Intent.HasExtra("KeyInvoiceId"))
            {
                if (Guid.TryParse(Intent.GetStringExtra("KeyInvoiceId"), out var invoiceId))
                {
                    InvoiceId = invoiceId;
                }
            }

            if (this.Intent.HasExtra("KeyPerdiemExpenses"))
            {
                // If deserialization yields null, the field stays unset and the helper keeps its
                // own expenses.
                var deserializedPerdiemExpenses = SerializationHelpers.FromSerializedString<PerDiemExpenses>(this.Intent.GetStringExtra("KeyPerdiemExpenses"), SerializationType.Json);
                if (deserializedPerdiemExpenses != null)
                {
                    this.upatedPerdiemExpenses = deserializedPerdiemExpenses;
                }
            }

            tabLayout.Visibility = this.IsNewItem ? ViewStates.Gone : ViewStates.Visible;
            OptionsDialog = new Dialog(this);

            // The adapter is null on a fresh layout, so the fragments are added only once.
            if (viewPager.Adapter == null)
            {
                SetupViewPager(viewPager);
            }
            else
            {
                viewPager.Adapter.NotifyDataSetChanged();
            }

            // Tab labels come from the adapter's GetPageTitleFormatted.
            tabLayout.SetupWithViewPager(viewPager);

            // This must come before CreatePerdiemMobileHelper, which passes TripStepsHelper into
            // the PerdiemMobileHelper constructor.
            TripStepsHelper = new TripStepsMobileHelper(ViewModel.Current);
            CreatePerdiemMobileHelper();
        }

        protected override void OnStart()
        {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(AddOrUpdatePerdiemActivity), new Dictionary<string, string>() { { "invoiceId", InvoiceId?.ToString() } });
            base.OnStart();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel.Current.CompanyThemeHandler.IgnoreThemeChanges(this);
        }

        private void CreatePerdiemMobileHelper()
        {
            this.invoice = null;
            // Only a new item without an invoice id gets a fresh invoice. In every other case
            // InvoiceId must have a value, because InvoiceId.Value throws
            // InvalidOperationException when it is null.
            if (IsNewItem && !InvoiceId.HasValue)
            {
                this.invoice = ViewModel.Current.GetNewInvoice(false, false, null);
            }
            else
            {
                this.invoice = ViewModel.Current.GetInvoice(InvoiceId.Value);
            }

            this.PerdiemHelper = new PerdiemMobileHelper(ViewModel.Current, this.invoice, IsNewItem, TripStepsHelper, new PerDiemHelpers());

            if (this.upatedPerdiemExpenses != null)
            {
                // Applied before SetUpPerDiemExpenses so the setup works on the expenses that were
                // passed in.
                this.PerdiemHelper.PerdiemExpenses = this.upatedPerdiemExpenses;
            }
            this.PerdiemHelper.SetUpPerDiemExpenses();

            // Without a per diem configuration the activity finishes, but OnCreate still returns
            // normally.
            if (this.PerdiemHelper.PerDiemConfig == null)
            {
                this.Finish();
            }
        }

        private void SetupViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            this.viewPagerAdapter = new PerdiemViewPagerAdapter(this.SupportFragmentManager);
            viewPagerAdapter.AddFragment(new AddOrUpdatePerdiemStepsFragment(), ViewModel.Current.Localization.GetLocalizedString("perDiem.tripsteps.title"));
            // With a new item the adapter holds one fragment, so Count is 1 and only the steps tab
            // exists.
            if (!IsNewItem)
            {
                viewPagerAdapter.AddFragment(new com.quadeVo.Fragments.UpdatePerdiemDailyExpensesFragment(), ViewModel.Current.Localization.GetLocalizedString("perDiem.dailyAllowances.title"));
            }

            viewPager.Adapter = viewPagerAdapter;
            viewPager.Adapter.NotifyDataSetChanged();
            viewPager.AddOnPageChangeListener(this);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                this.OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Confirmation is asked when the helper reports unsaved edits or the item is new. The
            // edit-cancel text takes precedence over the new-item text, and "yes" finishes the
            // activity without a result.
            if (this.PerdiemHelper.ShouldDisplayExitAlert() || this.IsNewItem)
            {
                ViewModel.Current.Device.ShowChoiceMessage(ViewModel.Current.Localization.GetLocalizedString("perDiem.title"), ViewModel.Current.Localization.GetLocalizedString(this.PerdiemHelper.ShouldDisplayExitAlert() ? "perDiem.form.edit.cancelBody" : IsNewItem ? "perDiem.form.new.cancelBody" : string.Empty), ViewModel.Current.Localization.GetLocalizedString("choice.yes"), ViewModel.Current.Localization.GetLocalizedString("choice.no"), string.Empty, this, () => this.Finish());
            }
            else
            {
                this.Finish();
            }
        }

        public void FinishPerdiemActivityAndUpdatePerdiemExpenses(decimal upatedPerdiemExpensesValue)
        {
            Intent intent = new Intent();
            // The caller reads "KeyPerdiemExpenses" as the JSON of the helper's current expenses.
            // "KeyPerdiemValue" is the value formatted with the invoice currency, or with an empty
            // currency when there is no invoice.
            intent.PutExtra("KeyPerdiemExpenses", SerializationHelpers.ToSerializedString(this.PerdiemHelper.PerdiemExpenses, SerializationType.Json));
            intent.PutExtra("KeyPerdiemValue", ViewModel.Current.TryProcessDecimalToString(upatedPerdiemExpensesValue, this.invoice != null ? this.invoice.Currency : string.Empty));
            SetResult(Result.Ok, intent);
            this.Finish();
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            // Scroll callbacks fire while dragging. For example, an existing item whose trip steps
            // need the edit alert, swiped toward position 1, sets the flag, shows the alert, and
            // animates back to position 0.
            if (this.TripStepsHelper.ShouldDisplayTripStepsEditAlert(IsNewItem, PerdiemHelper.OptionsViewIsHidden, PerdiemHelper.PerdiemExpenses) && position == this.DailyExpensesFragmentIndex)
            {
                UserCalledDailyExpensesPage = true;
                ShowEditPerDiemTripAlert();
                viewPager.SetCurrentItem(this.StepsFragmentIndex, true);
            }
        }

        /// <summary>
        /// show Edit options if current Perdiem is not new and Steps options aren't shown or fetched from DB
        /// Calls show Options dialog on alert success
        /// </summary>
        public void ShowEditPerDiemTripAlert()
        {
            ViewModel.Current.Device.ShowChoiceMessage(ViewModel.Current.Localization.GetLocalizedString("perDiem.tripsteps.edit.alert.title"), ViewModel.Current.Localization.GetLocalizedString("perDiem.tripsteps.edit.alert.message"),
                    ViewModel.Current.Localization.GetLocalizedString("choice.yes"), ViewModel.Current.Localization.GetLocalizedString("choice.no"),
                    string.Empty, this,
                    positiveAction: () => { ShowOptionsDialog(); });
        }

        public void SetPage(int index)
        {
            // Programmatic navigation clears the flag set by the swipe-back path in
            // OnPageScrolled.
            this.UserCalledDailyExpensesPage = false;
            this.viewPager.SetCurrentItem(index, true);
        }

        void ShowOptionsDialog()
        {
            OptionsDialog.ShowSafe(this);
            // Marking the options view as shown feeds into the ShouldDisplayTripStepsEditAlert
            // check on later scrolls.
            PerdiemHelper.OptionsViewIsHidden = false;
        }

        /// <summary>
        /// GetItem returns the stored fragment instance. Every fragment added to the adapter must
        /// implement IPerdiemFragmentsLifecycle, or this cast throws InvalidCastException.
        /// </summary>
        public void OnPageSelected(int position)
        {
            ((IPerdiemFragmentsLifecycle)viewPagerAdapter.GetItem(position)).OnResumeFragment();
        }

        /// <summary>
        /// Enabling edit mode shows the tabs and unlocks swiping; disabling does the reverse.
        /// Nothing happens if the views have not been found yet.
        /// </summary>
        public void ToggleEditMode(bool enabled)
        {
            if (this.tabLayout != null && this.viewPager != null)
            {
                this.tabLayout.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
                this.viewPager.SwipeLocked = !enabled;
            }
        }
        public void ApplyTheme(CompanyTheme companyTheme)
        {
            // A null theme leaves the current colors untouched.
            if (companyTheme == null)
            {
                return;
            }

            this.ApplyThemeOnActivity(companyTheme);

            this.toolbar?.SetBackground(new ColorDrawable(Android.Graphics.Color.ParseColor(companyTheme.PrimaryColor)));
            this.tabLayout?.SetBackgroundColor(Android.Graphics.Color.ParseColor(companyTheme.PrimaryColor));
        }
    }

    /// <summary>
    /// Keeps fragments and titles in parallel lists, so a page position indexes both.
    /// </summary>
    class PerdiemViewPagerAdapter : FragmentPagerAdapter
    {
        List<AndroidFragment> fragments = new List<AndroidFragment>();
        List<System.String> fragmentTitles = new List<System.String>();

        public PerdiemViewPagerAdapter(AndroidX.Fragment.App.FragmentManager fm) : base(fm)
        {

        }

        /// <summary>
        /// Position equals insertion order, which the fragment index constants in the activity rely
        /// on.
        /// </summary>
        public void AddFragment(AndroidFragment fragment, System.String title)
        {
            fragments.Add(fragment);
            fragmentTitles.Add(title);
        }

        public override AndroidFragment GetItem(int position) => fragments[position];
        public override int Count => fragments.Count;

        /// <summary>
        /// Wraps the stored title as a Java string for the tab label.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position) => new Java.Lang.String(fragmentTitles[position]);
    }
}
