/*
 * Shows how a mileage reimbursement amount was reached: the distance already travelled, the new
 * cumulative distance, the value already reimbursed, the rates used, and an equation that ends in
 * the amount to reimburse. The constructor stores its four arguments, then runs Localization for
 * the captions before FillForm for the values. FillForm picks a read-only path that reads the
 * saved expense or an edit path that reads the calculation details object, and both pass plain
 * decimals into FillFields. FillFields chooses between a compensation layout (annual-basis value
 * minus the amount already reimbursed) and a single distance-times-rate equation, and prefers any
 * equation string it is given. When HasMileageIncrease is true, the computed equations include the
 * electric-car coefficient.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Helpers;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Mileage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MileageCalculationDetailsPage : ContentPage
    {
        /// <summary>
        /// Read in both modes. FillFields checks its IsCompensated and IsByTrip flags, and
        /// HasMileageIncrease reads ElectricCarIncrease without a null check, so the
        /// computed-equation paths depend on it being set.
        /// </summary>
        MileageExpenses mileageExpenses;
        /// <summary>
        /// Currency code passed to the decimal formatter for distances and the annual value;
        /// read-only mode fills nothing when it is null or empty.
        /// </summary>
        string mileageCurrency;
        /// <summary>
        /// In edit mode every displayed value comes from here; in read-only mode only its Value,
        /// the final amount, is read.
        /// </summary>
        MileageCalculationDetails mileageCalculationDetails;
        /// <summary>
        /// Decides which of the two fill paths FillForm runs.
        /// </summary>
        bool isReadOnly;

        public MileageCalculationDetailsPage(MileageExpenses mileageExpenses,
                                             string mileageCurrency,
                                             MileageCalculationDetails mileageCalculationDetails,
                                             bool isReadOnly)
        {
            ViewModel.Current.Device.AppCenterTrackEvent(nameof(MileageCalculationDetailsPage));

            // Must run before any named element (header, labels, frames, images) is touched below.
            InitializeComponent();

            this.header.BackgroundColor = Constants.PrimaryColor;

            // The fields are assigned before Localization and FillForm because both read them.
            this.mileageExpenses = mileageExpenses;
            this.mileageCurrency = mileageCurrency;
            this.mileageCalculationDetails = mileageCalculationDetails;
            this.isReadOnly = isReadOnly;

            // Captions are set first and values second; the two steps write to different labels.
            Localization();
            FillForm();
            TapGestureRecognizer helpTap = new TapGestureRecognizer();
            helpTap.Tapped += (s, e) =>
            {
                ViewModel.Current.DisplayMileageURSSAFTableHelp();
            };
            helplbl.GestureRecognizers.Add(helpTap);
            // Each help image gets its own tap recognizer; tapping it opens an alert with the
            // matching explanation.
            ShowHelpAlert(ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.distanceAlreadyTraveled.details"), helpOldDistancelbl);
            ShowHelpAlert(ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.newDistance.details"), helpNewDistancelbl);
            ShowHelpAlert(ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.total.ValueToReimburse.details"), helpTotalValueToReimburselbl);
            ShowHelpAlert(ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.accordingToMileageConfig"), helpUsedRateslbl);

            // The home indicator navigates back, the same action as BackClicked.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            imgHomeIndicator.GestureRecognizers.Add(tap);
            tap.Tapped += (s, e) => { ViewModel.NavigationService.GoBack(); };
        }

        /// <summary>
        /// Adds a fresh tap recognizer to the image; the alert text goes through the localization
        /// lookup when the tap happens, not when the handler is attached.
        /// </summary>
        void ShowHelpAlert(string message, Image image)
        {
            TapGestureRecognizer helpTap = new TapGestureRecognizer();
            helpTap.Tapped += (s, e) =>
            {
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString(message));
            };
            image.GestureRecognizers.Add(helpTap);
        }

        /// <summary>
        /// Edit path, used when the page is not read-only; does nothing when no calculation details
        /// were passed, which leaves only the captions filled.
        /// </summary>
        void FillFormForEditMode()
        {
            if (this.mileageCalculationDetails != null)
            {
                decimal? cummulKm = this.mileageCalculationDetails.CummulKm;
                DistanceUnitEnum distanceUnit = ViewModel.Current.GetDistanceUnit();
                bool isMileUnit = distanceUnit == DistanceUnitEnum.Mile;
                // The stored cumulative distance is converted to miles only for mile users; null
                // and zero skip the conversion.
                if (cummulKm != null && cummulKm != decimal.Zero && isMileUnit)
                {
                    cummulKm = MileageHelpers.ConvertDistanceFromKmToMile((decimal)cummulKm);
                }

                decimal? sumValueAlreadyReimbursedForCompensation = this.mileageCalculationDetails.SumValueAlreadyReimbursedForCompensation;
                decimal? sumValueToReimburse = this.mileageCalculationDetails.SumValueToReimburse;
                RateType rateType = this.mileageCalculationDetails.RateType;
                decimal? rateTableRateValue = this.mileageCalculationDetails.MileageTableRateValue;
                // Company-level unit the rate is expressed in, read from the settings key; it may
                // be null.
                DistanceUnitEnum? rateDistanceUnit = SettingsHelpers.GetDistanceUnitFromSettings(ViewModel.Current.User.CompanyConfigurationSettings, "MileageDistanceUnit");

                // Tax-table rates are converted only when the user works in miles. Distance-type
                // rates are converted whenever the company unit differs from the user unit, and
                // the direction follows the company unit. Example: company in kilometres and user
                // in miles gives ConvertRateFromKmToMile. Any other company value, null included,
                // takes the mile-to-km branch.
                if (rateTableRateValue != null && rateTableRateValue != decimal.Zero && isMileUnit && rateType == RateType.TAX_TABLES)
                {
                    rateTableRateValue = MileageHelpers.ConvertRateFromKmToMile((decimal)rateTableRateValue);
                }
                else if (rateTableRateValue != null && rateTableRateValue != decimal.Zero && rateDistanceUnit != distanceUnit && rateType == RateType.DISTANCE_TYPES)
                {

                    if (rateDistanceUnit.Equals(DistanceUnitEnum.Kilometre))
                        rateTableRateValue = MileageHelpers.ConvertRateFromKmToMile((decimal)rateTableRateValue);
                    else
                        rateTableRateValue = MileageHelpers.ConvertRateFromMileToKm((decimal)rateTableRateValue);
                }

                decimal? mileageTableConstantValue = this.mileageCalculationDetails.MileageTableConstantValue;
                decimal valueToReimburse = this.mileageCalculationDetails.Value;
                decimal currentDistance = this.mileageCalculationDetails.CurrentDistance;
                var usedRates = this.mileageCalculationDetails.UsedRates;
                // Every nullable value is collapsed to 0 here because FillFields only takes
                // non-nullable decimals.
                FillFields(cummulKm ?? 0, sumValueAlreadyReimbursedForCompensation ?? 0, sumValueToReimburse ?? 0, currentDistance, (decimal)(rateTableRateValue != null ? rateTableRateValue : 0), mileageTableConstantValue ?? 0, valueToReimburse, this.mileageCalculationDetails.ComputeMileageEquation, usedRates);
            }
        }

        /// <summary>
        /// Read-only path; does nothing unless an expense and a non-empty currency were supplied.
        /// </summary>
        public void FillFormForReadOnlyMode()
        {
            if (this.mileageExpenses != null && !String.IsNullOrEmpty(this.mileageCurrency))
            {
                bool isMileUnit = ViewModel.Current.GetDistanceUnit() == DistanceUnitEnum.Mile;
                // A missing already-travelled distance counts as 0; a non-zero value is converted
                // to miles for mile users.
                decimal distanceAlreadyTraveled = mileageExpenses.DistanceAlreadyTravelled != null ? mileageExpenses.DistanceAlreadyTravelled.Value : 0;
                if (distanceAlreadyTraveled != decimal.Zero && isMileUnit)
                {
                    distanceAlreadyTraveled = MileageHelpers.ConvertDistanceFromKmToMile(distanceAlreadyTraveled);
                }

                // Mile users get the stored MilesDistance when present and otherwise a conversion
                // of the kilometre Distance; kilometre users get Distance unchanged.
                decimal distance = isMileUnit ? (mileageExpenses.MilesDistance != null ?
                    mileageExpenses.MilesDistance.Value : MileageHelpers.ConvertDistanceFromKmToMile(mileageExpenses.Distance)) : mileageExpenses.Distance;

                // The final amount still comes from the calculation details object in this mode.
                decimal valueToReimburse = mileageCalculationDetails.Value;
                List<decimal> usedRates = mileageExpenses.UsedRates;
                FillFields(distanceAlreadyTraveled,
                            mileageExpenses.SumValueAlreadyReimbursed != null ? mileageExpenses.SumValueAlreadyReimbursed.Value : 0,
                            mileageExpenses.SumValueToReimburse != null ? mileageExpenses.SumValueToReimburse.Value : 0,
                            distance,
                            ViewModel.Current.GetRateToDisplay(isMileUnit, mileageExpenses.Rate),
                            mileageExpenses.MileageTableConstantValue != null ? mileageExpenses.MileageTableConstantValue.Value : 0,
                            valueToReimburse,
                            mileageExpenses.ComputeMileageEquation,
                            usedRates);
            }
        }

        void FillForm()
        {
            if (this.isReadOnly)
            {
                FillFormForReadOnlyMode();
            }
            else
            {
                FillFormForEditMode();
            }
        }

        /// <summary>
        /// Writes every value label and picks the equation layout. All distances arrive already in
        /// the user's unit, and the rate is per that unit.
        /// </summary>
        void FillFields(decimal cummulDistance,
                        decimal sumValueAlreadyReimbursedForCompensation,
                        decimal sumValueToReimburse,
                        decimal currentDistance,
                        decimal rate,
                        decimal mileageTableConstantValue,
                        decimal valueToReimburse,
                        string computeMileageEquation,
                        List<decimal> usedRates)
        {
            bool isMileUnit = ViewModel.Current.GetDistanceUnit() == DistanceUnitEnum.Mile;
            string unitSymbol = ViewModel.Current.Localization.GetLocalizedString(isMileUnit ? "distanceUnit.mile.symbol" : "distanceUnit.kilometre.symbol");

            // Distances are shown as absolute values with the localized unit symbol appended
            // directly after the number.
            oldDistancelblValue.Text = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, Math.Abs(cummulDistance), this.mileageCurrency) + unitSymbol;
            // The rounded value, not the raw one, is both displayed and compared with zero in the
            // compensation test below.
            sumValueAlreadyReimbursedForCompensation = InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(sumValueAlreadyReimbursedForCompensation, ViewModel.Current.User.LocalCurrency, 0);
            oldValueToReimburse.Text = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, sumValueAlreadyReimbursedForCompensation, ViewModel.Current.User.LocalCurrency) + ViewModel.Current.User.LocalCurrency;

            // The new cumulative distance is the absolute sum; for example, 1200 already travelled
            // plus 150 now gives 1350.
            newDistanceValue.Text = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, Math.Abs(cummulDistance + currentDistance), this.mileageCurrency) + unitSymbol;

            // The used-rates frame is shown only when at least one rate is present.
            if (usedRates.IsNullOrEmpty())
            {
                usedRatesFrame.IsVisible = false;
            }
            else
            {
                usedRatesFrame.IsVisible = true;

                this.usedRates.Text = GetUsedRatesStr(usedRates);
            }

            // Because && binds tighter than ||, this is true when the expense is flagged
            // compensated or when the rounded amount already reimbursed is above zero.
            if (this.mileageExpenses.IsCompensated != null && this.mileageExpenses.IsCompensated == true || sumValueAlreadyReimbursedForCompensation > 0)
            {
                // An equation string, when one is supplied, is shown as-is instead of a computed
                // one.
                if (computeMileageEquation.IsNullOrWhiteSpaceOrStringEqualToNull())
                {
                    // By-trip expenses get the placeholder equation constant rather than a
                    // distance formula.
                    if (this.mileageExpenses.IsByTrip != null && this.mileageExpenses.IsByTrip == true)
                    {
                        this.newValueToReimburse.Text = NoteDeFraisPortable.Constants.EmptyEquation;
                    }
                    else
                    {
                        // Annual value is distance times rate plus the table constant, rounded
                        // before the coefficient is applied. Example: 1350 × 0.3 + 500 = 905, then
                        // × 1.2 = 1086 when an increase applies.
                        decimal finalMileageValue = Math.Abs(cummulDistance + currentDistance) * rate + mileageTableConstantValue;
                        finalMileageValue = InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(finalMileageValue, ViewModel.Current.User.LocalCurrency, 0);
                        if (HasMileageIncrease())
                        {
                            decimal coefficient = MileageHelpers.GetElectricCarIncreaseRatio(mileageExpenses.ElectricCarIncrease.Value);
                            finalMileageValue *= coefficient;
                        }

                        // Receives the already formatted new-distance text, so the unit symbol
                        // appears inside the equation.
                        this.newValueToReimburse.Text = FillValueToReimburseOnAnnualBasis(this.newDistanceValue.Text, rate, mileageTableConstantValue, finalMileageValue);
                    }
                }
                else
                {
                    this.newValueToReimburse.Text = computeMileageEquation;
                }

                // The total line uses the passed annual sum and final value, not finalMileageValue
                // computed above; finalMileageValue appears only in the annual equation.
                this.totalValueToReimburse.Text = GetFinalValueEquationForCompensation(sumValueToReimburse, sumValueAlreadyReimbursedForCompensation, valueToReimburse, ViewModel.Current.User.LocalCurrency);
            }
            else
            {
                // Without compensation there is no annual-basis step, so its frame is hidden and
                // only the total line is filled.
                newValueToReimburseFrame.IsVisible = false;
                if (computeMileageEquation.IsNullOrWhiteSpaceOrStringEqualToNull())
                {
                    if (this.mileageExpenses.IsByTrip != null && this.mileageExpenses.IsByTrip == true)
                    {
                        this.totalValueToReimburse.Text = NoteDeFraisPortable.Constants.EmptyEquation;
                    }
                    else
                    {
                        // The rate shown here is derived backwards from the final value and the
                        // current distance.
                        this.totalValueToReimburse.Text = GetFinalValueEquationBasedOnComputedRate(valueToReimburse,
                                                                                                   currentDistance,
                                                                                                   ViewModel.Current.User.LocalCurrency,
                                                                                                   unitSymbol);
                    }
                }
                else
                {
                    this.totalValueToReimburse.Text = computeMileageEquation;
                }
            }
        }

        /// <summary>
        /// Builds "(distance*rate) + constant = value", with the constant omitted when zero. With
        /// an increase, the bracketed part becomes "[ ... ] * coefficient" before the result is
        /// appended. The rate is rounded to four decimals.
        /// </summary>
        string FillValueToReimburseOnAnnualBasis(string distance, decimal rate, decimal mileageTableConstantValue, decimal valueToReimburseOnAnnualBasis)
        {
            var stringBuilder = new StringBuilder("(" + distance + "*" + Math.Round(rate, 4) + ")");
            if (mileageTableConstantValue != decimal.Zero)
            {
                stringBuilder.Append(" + " + mileageTableConstantValue.ToString(CultureInfo.InvariantCulture));
            }

            if (HasMileageIncrease())
            {
                // The earlier text is re-wrapped in brackets so the coefficient visibly multiplies
                // the whole distance-and-constant expression.
                stringBuilder = new StringBuilder("[" + stringBuilder.ToString() + "] * ");
                decimal increaseCoefficient = MileageHelpers.GetElectricCarIncreaseRatio(mileageExpenses.ElectricCarIncrease.Value);
                stringBuilder.Append(increaseCoefficient.ToString(CultureInfo.InvariantCulture));
            }

            // The result is formatted with the mileage currency but labelled with the user's local
            // currency.
            stringBuilder.Append(" = " +
                ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, valueToReimburseOnAnnualBasis, this.mileageCurrency) +
                ViewModel.Current.User.LocalCurrency);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds "distance unit * rate = value currency", inserting the electric-car term when an
        /// increase applies.
        /// </summary>
        string GetFinalValueEquationBasedOnComputedRate(decimal value, decimal currentDistance, string currency, string unitSymbol)
        {
            // Zero distance yields a rate of 0 instead of dividing by zero. With an increase the
            // rate is divided by the coefficient to show the base rate. Example: 120 / 300 = 0.4,
            // and 0.4 / 1.2 rounds to 0.3333.
            var rateToDisplay = currentDistance != decimal.Zero ? value / currentDistance : 0;
            decimal coefficient = 0;
            if (HasMileageIncrease())
            {
                coefficient = MileageHelpers.GetElectricCarIncreaseRatio(mileageExpenses.ElectricCarIncrease.Value);
                rateToDisplay = rateToDisplay / coefficient;
            }
            rateToDisplay = Math.Round(rateToDisplay, 4);
            // Only the displayed value is rounded for the currency; the rate was computed from the
            // unrounded value.
            value = InvoicesHelpersExtenstions.GetRoundedValueFromCurrency(value, currency, 0);
            var stringBuilder = new StringBuilder();
            // currentDistance is written with default decimal formatting and no Math.Abs, unlike
            // the distance labels filled in FillFields.
            stringBuilder.AppendFormat("{0}{1} * {2}", currentDistance, unitSymbol, rateToDisplay);

            if (HasMileageIncrease())
            {
                // coefficient is non-zero here, since this branch shares the condition that
                // assigned it above.
                MileageHelpers.AddElectricCarIncreaseToEquation(stringBuilder, coefficient);
            }

            stringBuilder.AppendFormat(" = {0} {1}", value, currency);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Produces "annual - already = final", each number followed directly by the currency code
        /// with no space.
        /// </summary>
        string GetFinalValueEquationForCompensation(decimal valueToReimburseOnAnnualBasis, decimal valueAlreadyReimbursed, decimal finalMileageValue, string currency)
        {
            string valueToReimburseOnAnnualBasisStr = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, valueToReimburseOnAnnualBasis, currency);
            string valueAlreadyReimbursedStr = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, valueAlreadyReimbursed, currency);
            string finalMileageValueStr = ViewModelHelpers.TryProcessDecimalToString(ViewModel.Current, finalMileageValue, currency);
            string finalValueEquation = valueToReimburseOnAnnualBasisStr + currency + " - " + valueAlreadyReimbursedStr + currency + " = "
                + finalMileageValueStr + currency;
            return finalValueEquation;
        }

        string GetUsedRatesStr(IEnumerable<decimal> usedRates)
        {
            // Uses the culture for the user's language and falls back to the user's own culture
            // when the lookup returns null.
            var culture = BaseLocalizedResourceManager.GetCultureInfo(ViewModel.Current.User.Language, null) ?? ViewModel.Current.User.GetCulture();
            // Each rate keeps its decimal scale in that culture's number format; the results are
            // joined with ", ".
            var usedRatesStr = usedRates.Select(rate => rate.ToString(culture));
            return string.Join(", ", usedRatesStr);
        }

        /// <summary>
        /// Sets static captions. Companies configured for mileage per period get labels tied to the
        /// expense start date; the others get labels tied to the current year.
        /// </summary>
        public void Localization()
        {
            var hasMileagePerPeriod = SettingsHelpers.HasMileagePerPeriod(ViewModel.Current.User.CompanyConfigurationSettings);
            this.pageTitle.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details");
            this.mileageCalculationDetailsLbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.title");

            if (hasMileagePerPeriod)
            {
                // Without an expense or start date, the current UTC year takes the place of the
                // date text.
                var date = mileageExpenses != null && mileageExpenses.StartDate != null ? mileageExpenses.StartDate.Value.Date.ToShortDateString() : DateTime.UtcNow.Year.ToString();
                oldDistancelbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.distanceAlreadyTraveled.since",
                                                                                        ViewModel.Current.Localization.GetLocalizedString("mileage.form.distanceTotale"),
                                                                                        date);
                newDistancelbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.distanceAlreadyTraveled.since",
                                                                                        ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.newDistance"),
                                                                                        date);
                newValueToReimburselbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.distanceAlreadyTraveled.since",
                                                                                                ViewModel.Current.Localization.GetLocalizedString("invoice.form.valueToReimburse"),
                                                                                                date);
            }
            else
            {
                // Year-based captions always use the current UTC year, not the expense's date.
                oldDistancelbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.distanceAlreadyTraveled.in",
                                                                                        ViewModel.Current.Localization.GetLocalizedString("mileage.form.distanceTotale"),
                                                                                        DateTime.UtcNow.Year);
                newDistancelbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.distanceAlreadyTraveled.in",
                                                                                        ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.newDistance"),
                                                                                        DateTime.UtcNow.Year);
                // The value caption joins the base label and the annual-basis suffix with a single
                // space.
                newValueToReimburselbl.Text = String.Join(" ",
                                                          ViewModel.Current.Localization.GetLocalizedString("invoice.form.valueToReimburse"),
                                                          ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.new.ValueToReimburse.annualBasis"));
            }

            oldValueToReimburselbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.valueAlreadyReimbursed");
            totalValueToReimburselbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.total.ValueToReimburse");
            helplbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.onlineHelp");
            usedRateslbl.Text = ViewModel.Current.Localization.GetLocalizedString("mileage.calculation.details.usedRates");
        }

        /// <summary>
        /// True only when ElectricCarIncrease holds a non-zero value; every caller checks it before
        /// reading ElectricCarIncrease.Value for the coefficient.
        /// </summary>
        bool HasMileageIncrease()
        {
            if (mileageExpenses.ElectricCarIncrease.HasValue)
            {
                return (decimal)mileageExpenses.ElectricCarIncrease.Value != decimal.Zero;
            }
            return false;
        }

        /// <summary>
        /// Event handler that returns to the previous page, the same action as the home-indicator
        /// tap.
        /// </summary>
        void BackClicked(object sender, EventArgs e)
        {
            ViewModel.NavigationService.GoBack();
        }
    }
}
