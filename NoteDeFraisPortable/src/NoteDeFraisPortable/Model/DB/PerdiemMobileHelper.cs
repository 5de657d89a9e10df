/*
 * Drives a mobile per-diem expense form. It loads or seeds trip steps and daily allowance rows,
 * and tracks which night and meal deductions are ticked. It recomputes daily amounts and the total
 * through IPerdiemHelpers, then saves the result as an invoice through the view model. Trip steps
 * live in the shared TripStepsMobileHelper, which this class clears, replaces with clones and asks
 * to flush, validate and rebuild. Daily rows are held as clones, so edits stay apart from the
 * loaded PerDiemExpenses until written back. SetTitleBox must come before TryProcessForm for the
 * name check to apply, and SetUpSelectedDailyExpense before either TryUpdateSelectedDailyExpense
 * overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Mobile;

using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Helpers.Interfaces;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Model.DB
{
    /// <summary>
    /// Holds the working state of one per-diem invoice being created or edited; IsNewItem decides
    /// whether that state is seeded empty or loaded from Invoice.
    /// </summary>
    public class PerdiemMobileHelper
    {
        /// <summary>
        /// Returned as the index part of a result when no particular trip step is at fault; indexes
        /// from CheckTripSteps are compared to it with &gt;, so an index of 0 or more names a step.
        /// </summary>
        public static readonly int DefaultErrorIndex = -1;
        private readonly IViewModel model;
        private readonly TripStepsMobileHelper tripStepsHelper;
        /// <summary>
        /// Time-zone offset of the company's country, read once in the constructor and passed to
        /// ComputePerDiemExpenses cast to int, which drops any fraction (5.5 becomes 5).
        /// </summary>
        private readonly double companyDateTimeOffset;
        private ITextBox titleBox;
        /// <summary>
        /// Flags combined from the ticked DeductionItems at the start of each compute; only set
        /// once TryProcessForm or TryUpdatePerdiemExpenses has run.
        /// </summary>
        private DeductedItems selectedDeductionItems;

        private PerDiemExpenses updatedPerdiemExpenses;
        private IPerdiemHelpers perdiemHelpers;

        public readonly Invoice Invoice;
        public readonly bool IsNewItem;
        public readonly List<IPerdiemConfiguration> PerDiemConfig;
        public PerDiemDailyExpenses SelectedDailyExpense { get; set; }
        /// <summary>
        /// Working copy of the daily rows; changes to this list do not reach PerdiemExpenses until
        /// BatchUpdateAllPerdiemDailyExpenses copies it back.
        /// </summary>
        public List<PerDiemDailyExpenses> PerdiemDailyExpenses { get; set; }
        /// <summary>
        /// Stays -1 until SetUpSelectedDailyExpense gets a position inside PerdiemDailyExpenses; an
        /// out-of-range position leaves the previous value.
        /// </summary>
        public int SelectedDailyExpensePosition { get; set; } = -1;
        public PerDiemExpenses PerdiemExpenses { get; set; }
        public decimal UpdatedPerdiemTotalValue { get; set; }
        public bool OptionsViewIsHidden { get; set; } = false;
        /// <summary>
        /// True when the working total differs from the invoice's stored value, and after any
        /// recompute that replaces the rows.
        /// </summary>
        public bool ArePerdiemDailyExpensesEdited { get; set; }
        /// <summary>
        /// Each entry is (deduction flag value, localized label, ticked); rebuilt on every
        /// SetUpPerDiemExpenses and changed in place by UpdateDeductionState.
        /// </summary>
        public List<Tuple<int, string, bool>> DeductionItems { get; set; }
        public List<Tuple<int, string, bool>> DailyExpenseDeductionItems { get; set; }

        public PerdiemMobileHelper(
            IViewModel model,
            Invoice invoice,
            bool isNewItem,
            TripStepsMobileHelper tripStepsMobileHelper,
            IPerdiemHelpers perdiemHelpers)
        {
            this.model = model;
            this.Invoice = invoice;
            this.IsNewItem = isNewItem;
            this.tripStepsHelper = tripStepsMobileHelper;
            this.perdiemHelpers = perdiemHelpers;
            // Runs before PerDiemConfig and companyDateTimeOffset are assigned; it only needs
            // model, Invoice, IsNewItem and the trip-step helper, which are set above.
            SetUpPerDiemExpenses();
            this.PerDiemConfig = this.model.GetPerDiemConfig();
            this.companyDateTimeOffset = TimeZoneHelpers.GetTimeZoneOffsetFromCountryCode(this.model.User.Company.CountryCode);
        }

        public void SetTitleBox(ITextBox titleBox)
        {
            this.titleBox = titleBox;

            // Only a non-blank invoice name overwrites the box, so a new item keeps whatever text
            // the box already holds.
            if (this.Invoice != null && !string.IsNullOrWhiteSpace(this.Invoice.Name))
            {
                this.titleBox.Text = this.Invoice.Name;
            }
        }

        /// <summary>
        /// Lists the four handled deductions in enum order, since Enum.GetValues sorts by value;
        /// any other member of DeductedItems is left out. Night starts ticked and the three meals
        /// unticked, which becomes the default selection of the form.
        /// </summary>
        private List<Tuple<int, string, bool>> GetPerDiemDeductedItemsForTripSteps()
        {
            var deductionItemsDescriptions = new List<Tuple<int, string, bool>>();
            foreach (DeductedItems item in Enum.GetValues(typeof(DeductedItems)))
            {
                switch (item)
                {
                    case DeductedItems.Night:
                        deductionItemsDescriptions.Add(
                            Tuple.Create<int, string, bool>((int) item, model.Localization.GetLocalizedString("perDiem.deductedItems.night"), true));
                        break;
                    case DeductedItems.Lunch:
                        deductionItemsDescriptions.Add(
                            Tuple.Create<int, string, bool>((int) item, model.Localization.GetLocalizedString("perDiem.deductedItems.lunch"), false));
                        break;
                    case DeductedItems.Dinner:
                        deductionItemsDescriptions.Add(
                            Tuple.Create<int, string, bool>((int) item, model.Localization.GetLocalizedString("perDiem.deductedItems.dinner"), false));
                        break;
                    case DeductedItems.Breakfast:
                        deductionItemsDescriptions.Add(
                            Tuple.Create<int, string, bool>((int) item, model.Localization.GetLocalizedString("perDiem.deductedItems.breakfast"), false));
                        break;
                }
            }

            return deductionItemsDescriptions;
        }

        public bool ShouldDisplayExitAlert()
        {
            // The exit alert is raised if either the trip steps or the daily rows differ from what
            // was loaded.
            return this.tripStepsHelper.ShouldDisplayTripStepsEditAlert(this.IsNewItem, this.OptionsViewIsHidden, this.PerdiemExpenses)
                   || this.ShouldDisplayDailyExpensesEditAlert();
        }

        private bool ShouldDisplayDailyExpensesEditAlert()
        {
            // New items never warn here. Lists are compared by their serialized form, so separate
            // instances with the same content count as equal.
            return !this.IsNewItem
                   && this.PerdiemExpenses != null
                   && !SerializationHelpers.EquateWithSerialization(this.PerdiemExpenses.PerDiemDailyExpensesList, this.PerdiemDailyExpenses);
        }

        public void SetUpSelectedDailyExpense(int position)
        {
            // Rebuilt from scratch on each call: labels and flag values come from the trip-level
            // list, and each ticked state comes from this day's DeductedItemsFlag.
            DailyExpenseDeductionItems = new List<Tuple<int, string, bool>>();
            var itemDeductionItems = GetPerDiemDeductedItemsForTripSteps();
            foreach (Tuple<int, string, bool> deductionItem in itemDeductionItems)
            {
                if (!deductionItem.Equals(DeductedItems.OtherExpenses))
                {
                    // A position past the end of the list gives all entries unticked rather than
                    // throwing.
                    if (position < this.PerdiemDailyExpenses.Count
                        && this.PerdiemDailyExpenses[position].DeductedItemsFlag.HasFlag((DeductedItems) deductionItem.Item1))
                    {
                        DailyExpenseDeductionItems.Add(Tuple.Create<int, string, bool>(deductionItem.Item1, deductionItem.Item2, true));
                    }
                    else
                    {
                        DailyExpenseDeductionItems.Add(Tuple.Create<int, string, bool>(deductionItem.Item1, deductionItem.Item2, false));
                    }
                }
            }

            // The day is cloned so edits to its region or deductions do not touch
            // PerdiemDailyExpenses until a recompute with shouldUpdatePerdiemExpenses true
            // replaces the list. Out of range, SelectedDailyExpense is an empty row and the
            // position does not move.
            SelectedDailyExpense = new PerDiemDailyExpenses();
            if (position < this.PerdiemDailyExpenses.Count)
            {
                SelectedDailyExpense = SerializationHelpers.CloneWithSerialization(this.PerdiemDailyExpenses[position]);
                SelectedDailyExpensePosition = position;
            }
        }

        /// <summary>
        /// Asks IPerdiemHelpers to recompute every day with SelectedDailyExpense put in, passing a
        /// clone of the working list so a preview (false) leaves the working state alone. With
        /// true, the new rows and total become the working state and are pushed into
        /// PerdiemExpenses. Returns the recomputed row at position, or null when nothing is
        /// selected, the helper returns null or position is outside the result.
        /// </summary>
        public PerDiemDailyExpenses RecomputeDailyExpense(int position, bool shouldUpdatePerdiemExpenses)
        {
            if (SelectedDailyExpense != null)
            {
                var updatePerdiemDailyExpensesList = perdiemHelpers.ComputePerDiemDailyExpensesList(
                        SerializationHelpers.CloneWithSerialization(PerdiemDailyExpenses),
                        SelectedDailyExpense,
                        PerDiemConfig,
                        this.model.User.GetLocalCountry(),
                        this.model.User.HasCustomPerDiem,
                        this.model.User.Company.Currency,
                        GetConverterToPerdiemConfigCurrency(),
                        false,
                        out var updatedPerdiemTotalValue,
                        this.model.User.UserConfigurationSettings
                    );

                if (updatePerdiemDailyExpensesList != null)
                {
                    if (shouldUpdatePerdiemExpenses)
                    {
                        this.PerdiemDailyExpenses = updatePerdiemDailyExpensesList;
                        this.UpdatedPerdiemTotalValue = updatedPerdiemTotalValue;
                        this.ArePerdiemDailyExpensesEdited = true;

                        // Writes the accepted rows into PerdiemExpenses, which is what a later
                        // save and ShouldUnlockSaveButton read.
                        this.BatchUpdateAllPerdiemDailyExpenses();
                    }

                    if (position < updatePerdiemDailyExpensesList.Count)
                    {
                        return updatePerdiemDailyExpensesList[position];
                    }
                }
            }

            return null;
        }

        public void BatchUpdateAllPerdiemDailyExpenses()
        {
            if (this.PerdiemExpenses != null)
            {
                // The new List holds the same row instances as PerdiemDailyExpenses, so changes
                // inside a row show in both, while adding or removing rows later does not.
                this.PerdiemExpenses.PerDiemDailyExpensesList = new List<PerDiemDailyExpenses>(this.PerdiemDailyExpenses);
            }
        }

        /// <summary>
        /// Resets the trip steps and daily rows, then seeds a new form or loads an existing one. A
        /// new item gets three empty trip steps. For an existing item the two branches are
        /// exclusive: a call that loads PerdiemExpenses from the invoice does not clone its steps
        /// and rows. That cloning only happens on a call made once PerdiemExpenses is already set
        /// with steps and a row list.
        /// </summary>
        public void SetUpPerDiemExpenses()
        {
            // Clearing comes before the branches, so the trip-step helper never keeps steps from
            // an earlier set-up.
            this.tripStepsHelper.TripSteps.Clear();
            this.PerdiemDailyExpenses = new List<PerDiemDailyExpenses>();
            if (this.IsNewItem)
            {
                this.PerdiemExpenses = new PerDiemExpenses
                {
                    TripSteps = new List<TripStep>(),
                    PerDiemDailyExpensesList = new List<PerDiemDailyExpenses>()
                };

                var firstTripStep = new TripStep();
                var secondTripStep = new TripStep();
                var thirdTripStep = new TripStep();

                this.tripStepsHelper.TripSteps.Add(firstTripStep);
                this.tripStepsHelper.TripSteps.Add(secondTripStep);
                this.tripStepsHelper.TripSteps.Add(thirdTripStep);
            }
            else
            {
                if (this.PerdiemExpenses == null && this.Invoice != null)
                {
                    this.PerdiemExpenses = this.Invoice.GetPerDiemExpenses();
                }
                else if (this.PerdiemExpenses != null
                         && !this.PerdiemExpenses.TripSteps.IsNullOrEmpty()
                         && this.PerdiemExpenses.PerDiemDailyExpensesList != null)
                {
                    this.tripStepsHelper.TripSteps = this.PerdiemExpenses.TripSteps.Select(tripStep => tripStep.CloneWithSerialization()).ToList();
                    this.PerdiemDailyExpenses = this.PerdiemExpenses.PerDiemDailyExpensesList.Select(
                        perDiemDailyExpenses => perDiemDailyExpenses.CloneWithSerialization()).ToList();
                }

                // Summed from the working rows, so the total is 0 when no rows were cloned in this
                // call.
                this.UpdatedPerdiemTotalValue = this.PerdiemDailyExpenses.Sum(p => p.TotalValue);
            }

            // Deduction choices go back to their defaults, with only Night ticked, on every
            // set-up.
            this.DeductionItems = this.GetPerDiemDeductedItemsForTripSteps();
            this.tripStepsHelper.CreatePerdiemTripStepsFromPerdiemExpenses();
            // Example: an invoice valued 120 with rows totalling 120 gives false. On a first
            // set-up of a new item the total stays 0, so this is true unless the invoice value is
            // also 0.
            if (this.Invoice.Value == UpdatedPerdiemTotalValue)
            {
                this.ArePerdiemDailyExpensesEdited = false;
            }
            else
            {
                this.ArePerdiemDailyExpensesEdited = true;
            }
        }

        /// <summary>
        /// Validates, computes and saves the per-diem as an invoice, returning a result with a
        /// message key and either a failing trip-step index or DefaultErrorIndex. The order is:
        /// flush trip-step edits, check the title, check the steps, compute, refresh the working
        /// state, convert the total and call TryAddOrUpdateInvoice. dispatch and activity are
        /// passed to the save unchanged.
        /// </summary>
        public async Task<Tuple<ValidationResult, int>> TryProcessForm(Action<Action> dispatch, object activity = null)
        {
            // Trip-step edits are flushed first so the checks and the compute below see the latest
            // values.
            this.tripStepsHelper.BatchUpdateAllTripSteps();
            string errorTitle = "error";
            // A blank title fails before any trip-step check; with no title box set this check is
            // skipped, and the invoice name is used as the title later.
            if (this.titleBox != null && string.IsNullOrWhiteSpace(this.titleBox.Text))
            {
                return new Tuple<ValidationResult, int>(
                    new ValidationResult(ValidationResultState.Failure, errorTitle,
                        "perDiem.tripsteps.error.name"), DefaultErrorIndex);
            }

            var tripStepsValidationResult = this.tripStepsHelper.CheckTripSteps();
            if (!tripStepsValidationResult.Item1)
            {
                // A non-negative index lets the UI point at the invalid step; otherwise the
                // failure is reported as a step-order error.
                if (tripStepsValidationResult.Item2 > DefaultErrorIndex)
                {
                    return new Tuple<ValidationResult, int>(
                        new ValidationResult(ValidationResultState.Failure, errorTitle,
                            "perDiem.tripsteps.error.validation"), tripStepsValidationResult.Item2);
                }
                else
                {
                    return new Tuple<ValidationResult, int>(
                        new ValidationResult(ValidationResultState.Failure, errorTitle,
                            "perDiem.tripsteps.error.order"), DefaultErrorIndex);
                }
            }

            decimal totalValue = 0;
            // Ticked flag values are summed into one DeductedItems value; the sum matches a
            // bitwise OR only while each ticked value is a distinct single bit, e.g. 1 and 4 give
            // 5.
            this.selectedDeductionItems = (DeductedItems) this.DeductionItems.Where(d => d.Item3).Sum(d => d.Item1);
            // Passing the converter lets the helper turn daily amounts into the currency of the
            // active per-diem configuration while it computes.
            this.PerdiemExpenses = this.perdiemHelpers.ComputePerDiemExpenses(
                this.titleBox?.Text ?? this.Invoice?.Name,
                this.tripStepsHelper.TripSteps,
                this.selectedDeductionItems,
                this.PerDiemConfig,
                (int) this.companyDateTimeOffset,
                this.model.User.GetLocalCountry(),
                this.model.User.HasCustomPerDiem,
                GetConverterToPerdiemConfigCurrency(),
                this.model.User.UserConfigurationSettings,
                null,
                out totalValue
            );

            if (this.PerdiemExpenses == null)
            {
                return new Tuple<ValidationResult, int>(
                    new ValidationResult(ValidationResultState.Failure, errorTitle,
                        "perDiem.tripsteps.error.unknown"), DefaultErrorIndex);
            }

            // The compute result becomes the new baseline: steps and rows are cloned out of it so
            // later edits don't alter PerdiemExpenses, and the trip-step helper then rebuilds from
            // it.
            this.tripStepsHelper.TripSteps = this.PerdiemExpenses.TripSteps.Select(tripStep => tripStep.CloneWithSerialization()).ToList();
            this.PerdiemDailyExpenses = this.PerdiemExpenses.PerDiemDailyExpensesList.Select(
                perDiemDailyExpenses => perDiemDailyExpenses.CloneWithSerialization()).ToList();
            this.updatedPerdiemExpenses = SerializationHelpers.CloneWithSerialization(this.PerdiemExpenses);
            this.UpdatedPerdiemTotalValue = totalValue;
            this.ArePerdiemDailyExpensesEdited = true;
            this.tripStepsHelper.CreatePerdiemTripStepsFromPerdiemExpenses();

            var mission = this.model.GetMission(this.Invoice.Mission_Id);
            var perdiemCategory = this.model.Categories.FirstOrDefault(c => c.IsPerDiem());
            // The currency of the last active configuration is saved as the original currency;
            // totalValue is converted from it into the company currency at the current UTC time
            // and passed as convertedMaxAmount.
            var lastConfig = this.perdiemHelpers.GetLastActivePerdiemConfig(this.PerDiemConfig);
            var selectedPerdiemCurrency = lastConfig.PerDiemConfigurationCurrency;
            var convertedMaxAmount = await this.model.ConvertValue(
                                           this.model.GetCurrencyFromCurrencySymbol(selectedPerdiemCurrency)?.Symbol,
                                           DateTime.UtcNow, totalValue.ToString(), this.model.User.Company.Currency);

            // The amount saved is totalValue as text in the configuration currency. Merchant
            // fields, description, attachment count and billable state carry over from Invoice,
            // and isEditing is true only for an item that was not new.
            var saveResult = await this.model.TryAddOrUpdateInvoice(
                                 dispatch, this.Invoice, this.PerdiemExpenses.Name, this.model.TryProcessDecimalToString(totalValue), this.model.PaymentInstruments.FirstOrDefault(x => x.Id == this.Invoice.PaymentInstrument_Id),
                                 mission,
                                 perdiemCategory,
                                 DateTime.UtcNow,
                                 /* originalCurrency */ this.model.GetCurrencyFromCurrencySymbol(selectedPerdiemCurrency),
                                 string.Empty,
                                 string.Empty,
                                 /* description */ this.Invoice.Description,
                                 /* merchantName */ this.Invoice.MerchantName,
                                 /* merchantCountry */ this.model.GetSelectedCountry(this.IsNewItem, ViewModel.SelectedCountryFromXamlForms,
                                     this.Invoice.MerchantCountry),
                                 /* merchantCity */ this.Invoice.MerchantCity,
                                 /* merchantZipCode */ this.Invoice.MerchantZipCode,
                                 /* merchantVatNumber */ this.Invoice.MerchantVatNumber,
                                 /* merchantAddress */ this.Invoice.MerchantAddress,
                                 /* project*/ this.model.GetDefaultProject(isMileage: false, isPerdiem: true, projectUseType: null, customFieldContext: null,
                                     /* we set the default project only for mission that are created now for the first time. If the project is set on a existing mission, we don't need to do this */
                                     DateTime.UtcNow),
                                 /* filesCount */ this.Invoice.AttachedFilesCount,
                                 /* includesVAT */ true, //used only when value > 0
                                 /* isBillable */ this.Invoice.GetIsBillable(),
                                 /* isUpdatedManually */ false,
                                 /* isValueCheckedManually */ false,
                                 /* isCreatedOutOfScope */ false, //used only during creation so it's false by default

                                 /* isEditing */ !this.IsNewItem,
                                 null,
                                 false,
                                 null,
                                 false,
                                 false,
                                 null,
                                 null,
                                 /* perDiemExpenses */ this.PerdiemExpenses,
                                 null,
                                 null,
                                 null,
                                 null,
                                 null,
                                 convertedMaxAmount,
                                 null,
                                 null,
                                 /* activity */ activity,
                                 null,
                                 null,
                                 null,
                                 false,
                                 false
                             );

            // Both outcomes return DefaultErrorIndex; on failure the save's own message takes the
            // place of a message key.
            if (saveResult.IsSuccess)
            {
                return new Tuple<ValidationResult, int>(
                    new ValidationResult(ValidationResultState.Success, errorTitle,
                        "perDiem.tripsteps.added"), DefaultErrorIndex);
            }
            else
            {
                return new Tuple<ValidationResult, int>(
                    new ValidationResult(ValidationResultState.Failure, errorTitle,
                        saveResult.Message), DefaultErrorIndex);
            }
        }

        /// <summary>
        /// Runs the same validate-and-compute steps as TryProcessForm, but without the title check
        /// and without saving, and returns the computed expenses and total. On failure the expenses
        /// are null and the decimal carries the failing trip-step index or DefaultErrorIndex
        /// instead of a total.
        /// </summary>
        public async Task<Tuple<ValidationResult, PerDiemExpenses, decimal>> TryUpdatePerdiemExpenses()
        {
            this.tripStepsHelper.BatchUpdateAllTripSteps();
            string errorTitle = "error";

            var tripStepsValidationResult = this.tripStepsHelper.CheckTripSteps();
            if (!tripStepsValidationResult.Item1)
            {
                if (tripStepsValidationResult.Item2 > DefaultErrorIndex)
                {
                    return new Tuple<ValidationResult, PerDiemExpenses, decimal>(
                        new ValidationResult(ValidationResultState.Failure, errorTitle,
                            "perDiem.tripsteps.error.validation"), null, tripStepsValidationResult.Item2);
                }

                return new Tuple<ValidationResult, PerDiemExpenses, decimal>(
                    new ValidationResult(ValidationResultState.Failure, errorTitle,
                        "perDiem.tripsteps.error.order"), null, DefaultErrorIndex);
            }

            decimal totalValue = 0;
            this.selectedDeductionItems = (DeductedItems) this.DeductionItems.Where(d => d.Item3).Sum(d => d.Item1);
            this.PerdiemExpenses = this.perdiemHelpers.ComputePerDiemExpenses(
                this.titleBox?.Text ?? this.Invoice?.Name,
                this.tripStepsHelper.TripSteps,
                this.selectedDeductionItems,
                this.PerDiemConfig,
                (int) this.companyDateTimeOffset,
                this.model.User.GetLocalCountry(),
                this.model.User.HasCustomPerDiem,
                GetConverterToPerdiemConfigCurrency(),
                this.model.User.UserConfigurationSettings,
                null,
                out totalValue
            );

            if (this.PerdiemExpenses == null)
            {
                return new Tuple<ValidationResult, PerDiemExpenses, decimal>(
                    new ValidationResult(ValidationResultState.Failure, errorTitle,
                        "perDiem.tripsteps.error.unknown"), null, DefaultErrorIndex);
            }

            this.tripStepsHelper.TripSteps = this.PerdiemExpenses.TripSteps.Select(tripStep => tripStep.CloneWithSerialization()).ToList();
            this.PerdiemDailyExpenses = this.PerdiemExpenses.PerDiemDailyExpensesList.Select(
                perDiemDailyExpenses => perDiemDailyExpenses.CloneWithSerialization()).ToList();
            this.updatedPerdiemExpenses = SerializationHelpers.CloneWithSerialization(this.PerdiemExpenses);
            this.UpdatedPerdiemTotalValue = totalValue;
            this.ArePerdiemDailyExpensesEdited = true;
            this.tripStepsHelper.CreatePerdiemTripStepsFromPerdiemExpenses();

            return new Tuple<ValidationResult, PerDiemExpenses, decimal>(
                new ValidationResult(ValidationResultState.Success, errorTitle,
                    "perDiem.tripsteps.added"), this.PerdiemExpenses, totalValue);
        }

        /// <summary>
        /// Positions at or past the end are ignored; the whole tuple is replaced because Tuple
        /// items are read-only.
        /// </summary>
        public void UpdateDeductionState(int position, bool state)
        {
            if (position < this.DeductionItems.Count)
            {
                this.DeductionItems[position] = Tuple.Create(this.DeductionItems[position].Item1, this.DeductionItems[position].Item2, state);
            }
        }

        /// <summary>
        /// Joins the non-blank city and the country's display name with ", ". The code is matched
        /// against model.Countries ignoring case, and used as given when nothing matches: "Lyon"
        /// with "fr" gives "Lyon, " plus the matched Name, or "Lyon, fr". If Countries is null the
        /// country is left out, and two blank inputs give an empty string.
        /// </summary>
        public string ConcatCityAndCountryString(string city, string countryCode)
        {
            var strings = new List<string>();
            if (!string.IsNullOrWhiteSpace(city))
            {
                strings.Add(city);
            }

            if (!string.IsNullOrWhiteSpace(countryCode) && this.model.Countries != null)
            {
                var country = this.model.Countries.FirstOrDefault(c => countryCode.Equals(c.Code, StringComparison.OrdinalIgnoreCase));
                if (country != null)
                {
                    strings.Add(country.Name);
                }
                else
                {
                    strings.Add(countryCode);
                }
            }

            return string.Join(", ", strings.ToArray());
        }

        /// <summary>
        /// Sets the selected day's region and returns a preview recompute, leaving the working rows
        /// unchanged; with no valid selection it returns SelectedDailyExpense as it is, which may
        /// be null.
        /// </summary>
        public PerDiemDailyExpenses TryUpdateSelectedDailyExpense(ExtendedLocation location)
        {
            if (SelectedDailyExpense != null && this.SelectedDailyExpensePosition < this.PerdiemDailyExpenses.Count)
            {
                this.SelectedDailyExpense.Region = location;
                return RecomputeDailyExpense(this.SelectedDailyExpensePosition, false);
            }

            return SelectedDailyExpense;
        }

        /// <summary>
        /// Toggles one day-level deduction, rebuilds the day's flags from every ticked entry the
        /// same way as the trip-level ones, and returns a preview recompute. A bad position or no
        /// selection returns SelectedDailyExpense unchanged.
        /// </summary>
        public PerDiemDailyExpenses TryUpdateSelectedDailyExpense(int deductionItemPosition, bool state)
        {
            if (SelectedDailyExpense != null
                && deductionItemPosition < this.DailyExpenseDeductionItems.Count
                && this.SelectedDailyExpensePosition < this.PerdiemDailyExpenses.Count)
            {
                this.DailyExpenseDeductionItems[deductionItemPosition] = Tuple.Create(
                    this.DailyExpenseDeductionItems[deductionItemPosition].Item1,
                    this.DailyExpenseDeductionItems[deductionItemPosition].Item2,
                    state);
                this.SelectedDailyExpense.DeductedItemsFlag =
                    (DeductedItems) this.DailyExpenseDeductionItems.Where(d => d.Item3).Sum(d => d.Item1);

                return RecomputeDailyExpense(this.SelectedDailyExpensePosition, false);
            }

            return SelectedDailyExpense;
        }

        /// <summary>
        /// Saving one day is enabled only when its region or deduction flags differ from the same
        /// day in PerdiemExpenses; with no day selected it returns false.
        /// </summary>
        public bool ShouldUnlockSaveButton()
        {
            if (SelectedDailyExpense != null)
            {
                return !this.PerdiemExpenses.PerDiemDailyExpensesList[this.SelectedDailyExpensePosition].Region.Equals(this.SelectedDailyExpense.Region)
                       || this.PerdiemExpenses.PerDiemDailyExpensesList[this.SelectedDailyExpensePosition].DeductedItemsFlag !=
                       this.SelectedDailyExpense.DeductedItemsFlag;
            }

            return false;
        }

        /// <summary>
        /// Returns a converter that the per-diem helpers call synchronously. Each call finds the
        /// last active configuration at that moment and converts the value from fromCurrency into
        /// its currency at the current UTC time. The calling thread is blocked until the
        /// asynchronous conversion finishes.
        /// </summary>
        public Func<decimal, string, decimal> GetConverterToPerdiemConfigCurrency()
        {
            // Convert daily value to perdiem config currency.
            Func<decimal, string, decimal> convertFunc = (decimal valueToConvert, string fromCurrency) =>
            {
                var sourceCurrency = this.model.GetCurrencyFromCurrencySymbol(fromCurrency);
                var activePerdiemConfig = this.perdiemHelpers.GetLastActivePerdiemConfig(PerDiemConfig);

                // Task.Run starts the conversion on a thread-pool thread, so its continuations do
                // not need the caller's synchronization context while GetResult waits.
                var convertedValue = Task.Run(() => this.model.ConvertValue(
                        sourceCurrency?.Symbol,
                        DateTime.UtcNow,
                        this.model.TryProcessDecimalToString(valueToConvert),
                        activePerdiemConfig.PerDiemConfigurationCurrency
                    ))
                    .GetAwaiter()
                    .GetResult();

                // A null conversion result is returned as zero rather than raising.
                return convertedValue ?? decimal.Zero;
            };

            return convertFunc;
        }
    }
}
