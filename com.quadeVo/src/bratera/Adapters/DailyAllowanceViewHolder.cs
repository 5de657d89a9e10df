/*
 * Drives one expandable per-diem card: a collapsed summary of a day's allowance and a detail panel
 * with a region spinner, a multiple-choice list of deduction items, and Cancel and Save buttons.
 * All data comes through the IPerdiemExpensesListener, which the adapter implements over the
 * shared helper, while screen-level effects such as edit mode and scrolling go through
 * IDailyAllowanceAdapterListener. On every bind the adapter sets ItemPosition and
 * SelectedPerdiemDailyExpense, then calls ExpandCell and FillViews. Expanding selects this card's
 * expense in the helper and builds both lists; spinner and list changes update that expense and
 * redraw the card from the returned value, and Save or Cancel collapse the card and rebuild the
 * adapter's data.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using com.quadeVo;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using AndroidX.RecyclerView.Widget;

namespace com.quadevo.bratera.Adapters
{
    public class DailyAllowanceViewHolder : RecyclerView.ViewHolder, View.IOnClickListener, AdapterView.IOnItemClickListener, AdapterView.IOnItemSelectedListener
    {
        private ViewGroup rootLayout;
        public View Item;
        public View dailyAllowanceLineView, IndicatorView, DatetimeView, AllowanceCardView;
        public ViewGroup DetailsView;
        public TextView TotalSumtxtView, AllowanceDateTxtView, AllowanceRegionTxtView, AllowanceRateTxtView, RightValueSumTxtView, RightValueNameTxtView, CenterValueSumTxtView, CenterValueNameTxtView, LeftValueSumTxtView, LeftValueNameTxtView, RegionTitleTxtView, AllowanceOptionTitleTextView, AllowanceOptionNoticeTextView, StartPlaceTxtView, StartTimeTxtView, EndPlaceTxtView, EndTimeTxtView;
        public ImageView ArrowImageView, PlaceViewImage, DatetimeImageView, BottomImageView;
        public Spinner RegionsSpinner;
        public Button CancelButton, SaveButton;
        public ListView OptionListView;
        private ArrayAdapter<string> optionsAdapter;
        /// <summary>
        /// Adapter position of this card, set on each bind; it indexes the helper's daily expense
        /// list.
        /// </summary>
        public int ItemPosition;
        /// <summary>
        /// Index of whichever card is expanded, refreshed at the start of each click; -1 when none
        /// is.
        /// </summary>
        public int ExpandedItemPosition;
        /// <summary>
        /// Wrapper for the bound expense; its IsExpanded flag is the card state that ExpandCell
        /// writes and OnClick reads.
        /// </summary>
        public ExpandablePerdiemDailyExpense SelectedPerdiemDailyExpense;

        Context context;
        IDailyAllowanceAdapterListener dailyAllowanceAdapterListener;
        IPerdiemExpensesListener expandableDailyExpenseListener;

        public DailyAllowanceViewHolder(View itemView, Context context, IDailyAllowanceAdapterListener dailyAllowanceAdapterListener, IPerdiemExpensesListener expandableDailyExpenseListener) : base(itemView)
        {
            Item = itemView;
            this.context = context;
            this.dailyAllowanceAdapterListener = dailyAllowanceAdapterListener;
            this.expandableDailyExpenseListener = expandableDailyExpenseListener;
            // Views must be found before LocalizeView sets their text and before the click
            // listener and theme are applied.
            InitializeComponents();
            LocalizeView();
            Item.SetOnClickListener(this);
            rootLayout.SetFontAndApplyTheme(context);
        }

        // Localize view
        private void LocalizeView()
        {
            // Set labels values
            LeftValueNameTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.title.meals");
            CenterValueNameTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.title.lodging");
            RightValueNameTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.deductedItems.title");

            // Set title value
            RegionTitleTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.dailyAllowances.region");

            // Options
            AllowanceOptionTitleTextView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.deductedItems.title");
            AllowanceOptionNoticeTextView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.deductedItems.warning");

            // Button text
            CancelButton.Text = ViewModel.Current.Localization.GetLocalizedString("choice.cancel");
            SaveButton.Text = ViewModel.Current.Localization.GetLocalizedString("appBar.list.save");
        }

        // Create view holder components
        private void InitializeComponents()
        {
            // Indicator of details and location/time views
            ArrowImageView = Item.FindViewById<ImageView>(Resource.Id.allowance_arrow_down);

            DetailsView = Item.FindViewById<ViewGroup>(Resource.Id.allowance_detail);
            // The detail panel starts collapsed to zero height; ExpandCell scales it back to 1
            // when the card opens.
            DetailsView.ScaleY = 0;

            RegionsSpinner = Item.FindViewById<Spinner>(Resource.Id.regionSpinner);
            OptionListView = Item.FindViewById<ListView>(Resource.Id.listview_options);

            // Allowance Details
            TotalSumtxtView = Item.FindViewById<TextView>(Resource.Id.allowance_total_value_txt);
            AllowanceDateTxtView = Item.FindViewById<TextView>(Resource.Id.date_txt);
            AllowanceRegionTxtView = Item.FindViewById<TextView>(Resource.Id.region_value);
            AllowanceRateTxtView = Item.FindViewById<TextView>(Resource.Id.rate_value);
            RightValueSumTxtView = Item.FindViewById<TextView>(Resource.Id.rightvaluetxtview);
            RightValueNameTxtView = Item.FindViewById<TextView>(Resource.Id.rightnametxtview);
            CenterValueSumTxtView = Item.FindViewById<TextView>(Resource.Id.centervaluetxtview);
            CenterValueNameTxtView = Item.FindViewById<TextView>(Resource.Id.centernametxtview);
            LeftValueSumTxtView = Item.FindViewById<TextView>(Resource.Id.leftvaluetxtview);
            LeftValueNameTxtView = Item.FindViewById<TextView>(Resource.Id.leftnametxtview);
            RegionTitleTxtView = Item.FindViewById<TextView>(Resource.Id.allowance_region_title_txt);

            // Allowance option
            AllowanceOptionTitleTextView = Item.FindViewById<TextView>(Resource.Id.allowance_options_title_txt);
            AllowanceOptionNoticeTextView = Item.FindViewById<TextView>(Resource.Id.allowance_options_txt);

            // Allowance location and time
            StartPlaceTxtView = Item.FindViewById<TextView>(Resource.Id.startplacetxtview);
            StartTimeTxtView = Item.FindViewById<TextView>(Resource.Id.starttimetxtview);
            EndPlaceTxtView = Item.FindViewById<TextView>(Resource.Id.endplacetxtview);
            EndTimeTxtView = Item.FindViewById<TextView>(Resource.Id.endtimetxtview);

            // Bottom buttons
            CancelButton = Item.FindViewById<Button>(Resource.Id.cancel_button);
            SaveButton = Item.FindViewById<Button>(Resource.Id.save_button);

            rootLayout = Item.FindViewById<ViewGroup>(Resource.Id.rootView);

            CancelButton.SetOnClickListener(this);
            SaveButton.SetOnClickListener(this);
        }


        // Parse values from PerDiemDailyExpenses to allowance card view
        public void FillViews(PerDiemDailyExpenses perDiemDailyExpense)
        {
            // Date
            AllowanceDateTxtView.Text = ViewModelHelpers.ToLocalizedShortDateString(perDiemDailyExpense.Start, ViewModel.Current.User.GetCulture(), "D").UppercaseFirstChar();

            // Allowance rate
            if (perDiemDailyExpense.Tarification != null)
            {
                // A null Tarification, or a value outside these five cases, leaves
                // AllowanceRateTxtView unchanged.
                switch (perDiemDailyExpense.Tarification)
                {
                    case PerDiemTarification.GreaterThanOrEqual12Hours:
                        AllowanceRateTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.tarification.aboveTwelveHours");
                        break;
                    case PerDiemTarification.GreaterThanOrEqual8LessThan12Hours:
                        AllowanceRateTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.tarification.betweenEightAndTwelveHours");
                        break;
                    case PerDiemTarification.LessThan8Hours:
                        AllowanceRateTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.tarification.lessThanEightHours");
                        break;
                    case PerDiemTarification.MSP_24HoursPerDiem:
                        AllowanceRateTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.tarification.twentyFourHours");
                        break;
                    case PerDiemTarification.GreaterThanOrEqual8LessThanOrEqual24Hours:
                        AllowanceRateTxtView.Text = ViewModel.Current.Localization.GetLocalizedString("perDiem.tarification.betweenEightAndTwentyFourHours");
                        break;
                    default:
                        break;
                }
            }

            // Allowance region
            AllowanceRegionTxtView.Text = expandableDailyExpenseListener.ConcatCityAndCountryString(perDiemDailyExpense.Region.Cities, perDiemDailyExpense.Region.Countries);


            // Set line sum values
            ConcatValueAndCurrencyAndAdjustLabelAttributes(LeftValueSumTxtView, perDiemDailyExpense.ValueForRestaurant);
            // Lodging, deducted amount and day total use the same value-plus-currency formatting
            // as the meals amount above.
            ConcatValueAndCurrencyAndAdjustLabelAttributes(CenterValueSumTxtView, perDiemDailyExpense.ValueForLodging);
            ConcatValueAndCurrencyAndAdjustLabelAttributes(RightValueSumTxtView, perDiemDailyExpense.DeductedValue);
            ConcatValueAndCurrencyAndAdjustLabelAttributes(TotalSumtxtView, perDiemDailyExpense.TotalValue);

            // Set location and datetime
            StartPlaceTxtView.Text = expandableDailyExpenseListener.ConcatCityAndCountryString(perDiemDailyExpense.StartRegion.Cities, perDiemDailyExpense.StartRegion.Countries);
            // Times come from the same Start and End values, shown in the current culture's short
            // time format.
            StartTimeTxtView.Text = perDiemDailyExpense.Start.ToShortTimeString();
            EndPlaceTxtView.Text = expandableDailyExpenseListener.ConcatCityAndCountryString(perDiemDailyExpense.EndRegion.Cities, perDiemDailyExpense.EndRegion.Countries);
            EndTimeTxtView.Text = perDiemDailyExpense.End.ToShortTimeString();

            // Validate if save button should be enabled
            TryUnlockSaveButton();
        }

        private void TryUnlockSaveButton()
        {
            // Re-checked on every FillViews, so each spinner or deduction change immediately
            // enables or dims Save according to the helper.
            if (expandableDailyExpenseListener.ShouldUnlockSaveButton())
            {
                SaveButton.Enabled = true;
                SaveButton.Alpha = 1;
            }
            else
            {
                SaveButton.Enabled = false;
                // A disabled Save is dimmed to a quarter opacity rather than hidden.
                SaveButton.Alpha = (float)0.25;
            }
        }

        // Set day value and currency into bold and smaller text
        public void ConcatValueAndCurrencyAndAdjustLabelAttributes(TextView textView, decimal value)
        {
            // The amount is formatted for the invoice currency, then the currency code is appended
            // and shrunk to half size from the end of the amount onward; for example amount text
            // "12.50" and currency "EUR" give "12.50EUR" with the span covering characters 5 to 8.
            string newValue = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, value, expandableDailyExpenseListener.GetInvoiceCurrency());
            string currency = expandableDailyExpenseListener.GetInvoiceCurrency();
            string totalValue = newValue + currency;
            Android.Text.SpannableString spannableStringTotalValue = new Android.Text.SpannableString(totalValue);
            spannableStringTotalValue.SetSpan(new Android.Text.Style.RelativeSizeSpan((float)0.5), newValue.Length, totalValue.Length, 0);

            textView.TextFormatted = spannableStringTotalValue;
        }


        // Init region spinner
        private void InitRegionsSpinner()
        {
            // Regions come from the helper expense at ItemPosition, so spinner position i maps to
            // AllRegions[i], the same index OnItemSelected uses to look up the pick.
            List<ExtendedLocation> allRegions = expandableDailyExpenseListener.GetPerDiemDailyExpenses()[ItemPosition].AllRegions;
            var regionsCities = new List<string>();
            foreach (var region in allRegions)
            {
                regionsCities.Add(expandableDailyExpenseListener.ConcatCityAndCountryString(region.Cities, region.Countries));
            }

            var dataAdapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleSpinnerDropDownItem, regionsCities);
            RegionsSpinner.Adapter = dataAdapter;

            // If the expense's Region is not found in AllRegions by equality, IndexOf yields -1.
            RegionsSpinner.SetSelection(allRegions.IndexOf(SelectedPerdiemDailyExpense.DailyExpense.Region)); // Set item position based on selected region
            // The listener is attached after the initial selection is set; each OnItemSelected
            // call sends the picked region to the helper.
            RegionsSpinner.OnItemSelectedListener = this;
            dataAdapter.NotifyDataSetChanged();
        }

        // Save new region from region spinner
        public void OnItemSelected(AdapterView parent, View view, int position, long id)
        {
            // Whatever the helper returns for the region change is drawn as this card's new state.
            FillViews(expandableDailyExpenseListener.TryUpdateDailyExpense(expandableDailyExpenseListener.GetPerDiemDailyExpenses()[ItemPosition].AllRegions[position]));
        }

        // Init options list view component
        private void InitOptionsListView(View rootView)
        {
            // Only each tuple's label (Item2) is shown; the checked state (Item3) is applied row
            // by row below.
            List<string> optionsLines = expandableDailyExpenseListener.GetDailyExpenseDeductionItems().ConvertAll(t => t.Item2);
            optionsAdapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleListItemMultipleChoice, optionsLines);
            OptionListView.Adapter = optionsAdapter;
            for (int i = 0; i < optionsLines.Count; i++)
            {
                // List row i and deduction tuple i share an index, which OnItemClick relies on
                // when it passes position to the helper.
                if (expandableDailyExpenseListener.GetDailyExpenseDeductionItems()[i].Item3)
                {
                    OptionListView.SetItemChecked(i, true);
                }
            }
            OptionListView.OnItemClickListener = this;
            optionsAdapter.NotifyDataSetChanged();
        }

        // Save deduction item state from deduction items list view
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // In multiple-choice mode the ListView has already toggled the row when the click
            // arrives, so IsItemChecked gives the new state.
            bool state = OptionListView.IsItemChecked(position);
            FillViews(expandableDailyExpenseListener.TryUpdateDailyExpense(position, state));
            optionsAdapter.NotifyDataSetChanged();
        }

        // Handle view on click events
        public void OnClick(View view)
        {
            // Update expandedItemPosition value
            ExpandedItemPosition = expandableDailyExpenseListener.GetExpandedPerdiemIndexPostion();

            // Close detail view on cancel button tap
            if (view.Id == Resource.Id.cancel_button)
            {
                // Cancel collapses without recomputing, turns edit mode back on and rebuilds the
                // adapter's wrappers from the helper.
                ExpandCell(false);
                dailyAllowanceAdapterListener.ToggleEditMode(true);
                expandableDailyExpenseListener.NotifyDataSet();
                return;
            }

            // Update perdiem expenses, close detail view and notifyAll on save button tap
            if (view.Id == Resource.Id.save_button)
            {
                // Save recomputes the expense at the expanded index read from the adapter at the
                // top of this method, then collapses and rebuilds like Cancel.
                expandableDailyExpenseListener.RecomputeDailyExpense(ExpandedItemPosition, true);
                ExpandCell(false);
                dailyAllowanceAdapterListener.ToggleEditMode(true);
                expandableDailyExpenseListener.NotifyDataSet();
                return;
            }

            // Check if should scroll to another item position or update variable indicating an expanded item
            if (ExpandedItemPosition > -1)
            {
                // A body tap while any card is open, this one included, only scrolls to the open
                // card, so a second card can't be expanded until the first is saved or cancelled.
                dailyAllowanceAdapterListener.ScrollToPosition(ExpandedItemPosition);
                return;
            }
            else if (!SelectedPerdiemDailyExpense.IsExpanded)
            {
                // With no card open and this one collapsed, the tap opens it.
                ExpandCell(true);
                dailyAllowanceAdapterListener.ToggleEditMode(false); // Disable edit mode on spend list
            }
        }

        // Show or hide detail information
        public void ExpandCell(bool shouldExpand)
        {
            // The flag is written before the animation starts, so GetExpandedPerdiemIndexPostion
            // reflects the change at once while the panel is still moving.
            SelectedPerdiemDailyExpense.IsExpanded = shouldExpand;
            if (!shouldExpand)
            {
                // Fades and shrinks over 200 ms; the arrow and Gone visibility are applied only
                // when the animation ends, so the panel keeps its space until then.
                DetailsView.PivotY = 100;
                DetailsView.Animate()
                    .Alpha(0)
                    .ScaleY(0)
                    .TranslationY(Item.GetX())
                    .SetDuration(200)
                    .WithEndAction(new Java.Lang.Runnable(() =>
                    {
                        ArrowImageView.Visibility = ViewStates.Visible;
                        DetailsView.Visibility = ViewStates.Gone;
                    })).Start();
            }
            else
            {
                // Expanding grows from the top edge; the panel is made visible before it animates
                // from its current alpha and scale to full.
                DetailsView.PivotY = 0;
                DetailsView.Visibility = ViewStates.Visible;
                ArrowImageView.Visibility = ViewStates.Gone;
                // The helper's selected expense must be this card's before the lists are built and
                // before any list callback calls the helper's update methods.
                expandableDailyExpenseListener.SetSelectedPerdiemExpenses(ItemPosition);

                // Init details view components
                InitOptionsListView(Item);
                InitRegionsSpinner();

                // Animate view
                DetailsView.Animate().Alpha(1).ScaleY(1f).SetDuration(200).Start();
            }

        }

        /// <summary>
        /// No action is needed when the spinner loses its selection.
        /// </summary>
        public void OnNothingSelected(AdapterView parent) { }
    }
}
