/*
 * Computes the money value of a vehicle mileage expense from a rate table whose rows are
 * administrative-power bands and whose columns are distance slices. GetComputedMileage is the
 * entry point. It finds the year and distance unit and takes the vehicle's cumulated distance
 * without the invoice being edited. It then adds the new distance, and either takes the bike
 * mobility path or multiplies the distance by a per-unit rate from GetRateToCompute. When the
 * table compensates rate changes, GetValueWithCompensation works out the whole year's or period's
 * entitlement and subtracts what earlier invoices and outside distance already cover. The rate
 * helpers return an average per-unit rate and can fill an equation builder and
 * MileageEquationDetails.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.Utils.Mileage;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Has no fields, so the methods share no state and can be called in any order.
    /// </summary>
    public static class ComputesMileage
    {
         /// <summary>
         /// Returns the amount for the distance in computeMileagesInput and reports the pieces
         /// through out parameters. kmCummulated holds the prior cumulated distance per slot in
         /// kilometres, before the new distance is added. compensationAmount holds what
         /// compensation adds, and the two sums hold the entitlement and what is already covered. A
         /// null computeMileagesInput returns zero with empty outputs. The order of steps matters:
         /// the edited invoice is taken out of the cumulated distance before the snapshot and
         /// before the new distance is added, so an edited expense is not counted twice.
         /// </summary>
         public static decimal GetComputedMileage(ExtendedVehicle vehicle, MileageTable mileageTable, DistanceUnitEnum distanceUnit, out decimal[] kmCummulated,  out decimal compensationAmount, out decimal? sumValueToReimburse, out decimal? sumValueAlreadyReimbursed, out int? electricCarIncrease, out MileageEquationDetails mileageEquationDetails, out decimal? bikeMobilityMileageValue, bool hasMileagePerPeriod, Dictionary<string, string> companySettings, ComputeMileagesInput computeMileagesInput, string countryCode = null, IViewModel model = null, MileageValueEquationBuilder mileageValueEquationBuilder = null, (bool ruleEnabled, ImmutableHashSet<Guid>)? cumulateByIkrateInfo = null )
        {
            // Set first because only the bike branch assigns it later; every other path returns it
            // as null.
            bikeMobilityMileageValue = null;

            if (computeMileagesInput == null)
            {
                kmCummulated = new decimal[0];
                compensationAmount = default(decimal);
                sumValueToReimburse = null;
                sumValueAlreadyReimbursed = null;
                electricCarIncrease = null;
                mileageEquationDetails = new MileageEquationDetails();
                return decimal.Zero;
            }

            decimal currentDistance = computeMileagesInput?.Kilometers ?? 0;
            electricCarIncrease = 0;

            // Cumulation follows the calendar year of the expense date, and both the edited
            // invoice and the prior distance are matched against this year.
            var yearToUse = computeMileagesInput.Date.Year;

            ExtendedInvoice invoiceBeingEdited;

            if (computeMileagesInput.InvoiceIdBeingEdited.HasValue)
            {
                var searchedInvoice = vehicle.InvoiceList.FirstOrDefault(i => i.Id == (computeMileagesInput.InvoiceIdBeingEdited ?? Guid.Empty));

                // The edited invoice is kept only when its invoice date falls in the same year. An
                // invoice from another year or with no date gives null, so nothing is subtracted
                // for it.
                invoiceBeingEdited = searchedInvoice?.GetDateInvoice()?.Year == yearToUse ?  searchedInvoice : null;
            }
            else
            {
                invoiceBeingEdited = null;
            }

            sumValueToReimburse = null;
            sumValueAlreadyReimbursed = null;
            mileageEquationDetails = new MileageEquationDetails();

            // Kilometres are used when the input is kilometres or the table is priced per
            // distance. Only a miles input on a table of another rate type keeps miles.
            var distanceUnitToUse = GetDistanceUnitToUse(distanceUnit, mileageTable);

            if (mileageValueEquationBuilder != null)
            {
                mileageValueEquationBuilder.DistanceUnit = distanceUnitToUse.GetDistanceUnitString();
            }

            // convert input string to km, if required
            if (distanceUnit != DistanceUnitEnum.Kilometers && mileageTable.RateType == RateType.PerDistance)
                currentDistance = MileageHelpers.ConvertDistanceFromMileToKm(currentDistance);

            // Stays null for tables that are not by trip. The later IsNullOrEmpty checks then take
            // the single-total path, where only element 0 of the cumulated distances is used.
            int[] trips = null;

            if (mileageTable.IsByTrip.HasValue && mileageTable.IsByTrip.Value == true)
            {
                trips = mileageTable.GetPivotsForByTripMileages();
                // One slot per pivot plus one for the open-ended last slice; for example, two
                // pivots give three slots.
                kmCummulated = new decimal[trips.Length + 1];
            }
            else
            {
                kmCummulated = new decimal[1];
            }
            
            // Prior distance for the vehicle, expressed in distanceUnitToUse. With pivots it is
            // laid out per slot; otherwise element 0 holds the total.
            var cumulatedDistances = vehicle.ComputeCumulativeDistance(
                                                    yearToUse,
                                                    distanceUnitToUse,
                                                    bringOnlyReimbursableInvoices: computeMileagesInput.GetOnlyReimbursableInvoices,
                                                    hasMileagePerPeriod: hasMileagePerPeriod,
                                                    mileageConfigPeriodStartDate: computeMileagesInput.MileageConfigPeriodStartDate,
                                                    mileageConfigPeriodEndDate: computeMileagesInput.MileageConfigPeriodEndDate,
                                                    pivotsForIsTripMileage: trips,
                                                    dateFK: computeMileagesInput.Date,
                                                    mileageConfigCumulType: computeMileagesInput.MileageConfigCumulType,
                                                    cumulateByIkrateInfo: cumulateByIkrateInfo,
                                                    editedInvoiceId: computeMileagesInput.InvoiceIdBeingEdited);

            // Checks the year again, this time on the invoice date or creation date.
            // invoiceBeingEdited is already null for other years.
            if (invoiceBeingEdited != null && invoiceBeingEdited.GetDateInvoiceOrDateCreation().Year == yearToUse)
            {
                if (!trips.IsNullOrEmpty())
                {
                    var editedInvoiceOccurrence = invoiceBeingEdited.GetMileageExpenses().Occurence;
                    var editedKilometers = invoiceBeingEdited.GetMileageExpenses().GetDistanceFromMileageExpenses(distanceUnitToUse);
                    // Uses the same helper as the later call that adds the new distance, but
                    // passes the edited invoice's occurrences and distance with true. This mirrors
                    // the subtraction from element 0 in the branch below.
                    MileageHelpers.SetCumulatedDistanceForByTripMileages(trips, cumulatedDistances, editedInvoiceOccurrence, editedKilometers, true);
                }
                else
                {
                    // Math.Max treats a negative stored distance as 0, so it cannot raise the
                    // total; for example, a total of 1200 with an edited 200 leaves 1000.
                    cumulatedDistances[0] -= Math.Max(0, invoiceBeingEdited.GetMileageExpenses().GetDistanceFromMileageExpenses(distanceUnitToUse));
                }
            }

            // Takes a kilometre snapshot of the prior distance before the new distance is added.
            // Miles are converted, so callers always receive kilometres.
            for (int i = 0; i < cumulatedDistances.Count(); i++)
            {
                if (distanceUnitToUse == DistanceUnitEnum.Miles)
                {
                    kmCummulated[i] = MileageHelpers.ConvertDistanceFromMileToKm(cumulatedDistances[i]);
                }
                else
                {
                    kmCummulated[i] = cumulatedDistances[i];
                }
            }

            if (!trips.IsNullOrEmpty())
            {
                // A missing trip count is taken as one trip.
                var tripsToUse = computeMileagesInput.Trips ?? 1;

                MileageHelpers.SetCumulatedDistanceForByTripMileages(trips, cumulatedDistances, tripsToUse, currentDistance,false);
            }
            else
            {
                // With no pivots, the new distance joins the running total in element 0. That
                // total then picks the slice and the constant in GetRateToCompute.
                cumulatedDistances[0] += currentDistance;
            }

            // Bike mobility allowance path. The expense is priced on the new distance alone, with
            // no compensation; electricCarIncrease stays 0 and both reimbursed sums stay null.
            if (MileageHelpers.IsBikeMobilityAllowanceContext(countryCode, vehicle))
            {
                // ComputeMileage prices the distance as one block. For bikes and per-trip tables
                // that is the distance times the first cell's rate.
                var baseCalculationResult = ComputeMileage(vehicle.AdministrativePower, currentDistance, mileageTable, vehicle.VehicleType);

                mileageEquationDetails.AddMileageExpressionInfo(currentDistance, mileageTable.Configuration[0][0].Rate, 0);

                var remainingAmountForBicycle = GetRemainingAmountForBicycleFranceOnly(vehicle, mileageTable, yearToUse, companySettings, distanceUnitToUse, invoiceBeingEdited);

                // The allowance part is capped by what is left of the yearly allowance and floored
                // at zero. A base of 50 with 30 remaining gives 30, and with -10 remaining gives
                // 0. The returned amount itself is the uncapped base.
                bikeMobilityMileageValue =  Math.Min(baseCalculationResult, remainingAmountForBicycle);
                bikeMobilityMileageValue = Math.Max(bikeMobilityMileageValue.Value, 0);

                compensationAmount= default(decimal);

                return Math.Max(baseCalculationResult, 0);
            }
            else
            {
                var administrativePower = vehicle.AdministrativePower;

                // Despite the variable name, this is an amount: GetRateToCompute returns a
                // per-unit rate, and multiplying it by the new distance gives money. With a
                // by-trip table, the rate comes from the new distance alone, because
                // currentDistance is passed.
                var newRate = currentDistance * GetRateToCompute(administrativePower: administrativePower
                                                                , distanceCummul: cumulatedDistances
                                                                , mileageTable: mileageTable
                                                                , mileageTableRateValue: out var mileageTableRateValueToUse
                                                                , mileageTableConstantValue: out var mileageTableConstantValueToUse
                                                                , mileageValueEquationBuilder: mileageValueEquationBuilder
                                                                , usedRates: out var usedRates
                                                                , mileageEquationDetails: out mileageEquationDetails
                                                                , currentDistance: currentDistance
                                                                , trips: computeMileagesInput?.Trips);

                // The increase is a percentage of the amount. It comes from the model's company
                // settings when present and is 20 otherwise; for example, 100 at 20 becomes 120.
                if (IsElectricCarIncreaseApplied(vehicle, mileageTable))
                {
                    int electricCarIncreaseValue;

                    if (model != null && SettingsHelpers.HasMileageIncreaseForElectricalCarConstant(model.CompanySettings, out electricCarIncreaseValue))
                    {
                        electricCarIncrease = electricCarIncreaseValue;
                    }
                    else
                    {
                        electricCarIncrease = 20;
                    }

                    var electricCarIncreasePercent = (newRate * electricCarIncrease.Value) / 100;
                    newRate += electricCarIncreasePercent;
                    mileageEquationDetails.ElectricCarIncrease = electricCarIncreasePercent;

                    if (mileageValueEquationBuilder != null)
                    {
                        mileageValueEquationBuilder.ElectricCarIncreasePercentage = electricCarIncrease;
                        mileageValueEquationBuilder.SetValue(newRate);
                    }
                }

                // With compensation, the result is the whole cumulated entitlement at the rate now
                // reached, minus what is already covered. Crossing into another slice therefore
                // corrects the earlier expenses too.
                if (mileageTable.DoCompensateRateChanges)
                {
                    var invoiceBeingEditedValue = invoiceBeingEdited?.Value ?? 0;

                    if (mileageValueEquationBuilder != null)
                    {
                        // Cleared so the builder shows only the compensated equation built next,
                        // not the simple one GetRateToCompute just added.
                        mileageValueEquationBuilder.Clear();
                    }

                    // Raised to zero when earlier expenses already exceed the entitlement.
                    var valueWithCompensation = Math.Max(0, GetValueWithCompensation(vehicle, mileageTable, cumulatedDistances, invoiceBeingEditedValue, yearToUse, distanceUnitToUse, out sumValueToReimburse, out sumValueAlreadyReimbursed, out mileageEquationDetails, hasMileagePerPeriod, computeMileagesInput, model,mileageValueEquationBuilder, cumulateByIkrateInfo));
                    // The difference between the compensated value and the plain amount, for
                    // example 180 - 150 = 30. It is negative when compensation lowers the value.
                    compensationAmount = valueWithCompensation - newRate;

                    return valueWithCompensation;
                }
                else
                {
                    compensationAmount = default(decimal);
                    // Without compensation, nothing counts as already reimbursed and the
                    // entitlement is exactly the new amount.
                    sumValueAlreadyReimbursed = 0;
                    sumValueToReimburse = newRate;

                    return newRate;
                    
                }
            }
        }

        /// <summary>
        /// True only when both flags are set; a null on either side counts as false.
        /// </summary>
        public static bool IsElectricCarIncreaseApplied(ExtendedVehicle vehicle, MileageTable mileageTable)
        {
            return vehicle.IsElectricCar.HasValue && vehicle.IsElectricCar.Value && mileageTable.IsElectricCarIncreaseActivated.HasValue && mileageTable.IsElectricCarIncreaseActivated.Value;
        }

        /// <summary>
        /// Returns the entitlement for the whole cumulated distance minus what is already covered.
        /// sumValueToReimburse is the rate times the sum of every cumulated slot.
        /// sumValueAlreadyReimbursed is the value of the outside distance plus the matching
        /// invoices' values, less the edited invoice's value. Example: a rate of 0.5 on 1000 gives
        /// 500, and invoices worth 300 with no outside distance leave 200. It is called only from
        /// GetComputedMileage, when the table compensates rate changes.
        /// </summary>
        private static decimal GetValueWithCompensation(ExtendedVehicle vehicle, MileageTable mileageTable, decimal[] distanceCummul, decimal invoiceBeingEditedValue,
            int yearToUse, DistanceUnitEnum ditanceUnitToUse, out decimal? sumValueToReimburse, out decimal? sumValueAlreadyReimbursed, out MileageEquationDetails mileageEquationDetails,
            bool hasMileagePerPeriod, ComputeMileagesInput computeMileagesInput, IViewModel model = null, MileageValueEquationBuilder mileageValueEquationBuilder = null, (bool ruleEnabled, ImmutableHashSet<Guid>)? cumulateByIkrateInfo = null)
        {
            if (vehicle == null)
            {
                sumValueToReimburse = null;
                sumValueAlreadyReimbursed = null;
                mileageEquationDetails = new MileageEquationDetails();
                return 0;
            } 

            // The period window is used only when every period condition holds and the expense
            // date lies inside it; otherwise invoices are matched by calendar year. An invoice
            // with no date counts as dated now.
            var invoicesInSameYearOrPeriod = computeMileagesInput.Date is { } date
                                             && hasMileagePerPeriod
                                             && computeMileagesInput.MileageConfigCumulType == CumulTypes.SameRatePeriod
                                             && computeMileagesInput.MileageConfigPeriodStartDate.HasValue
                                             && computeMileagesInput.MileageConfigPeriodEndDate.HasValue
                                             && date <= computeMileagesInput.MileageConfigPeriodEndDate
                                             && date >= computeMileagesInput.MileageConfigPeriodStartDate
                ? vehicle?.InvoiceList
                    ?.Where(i =>
                        (i.GetDateInvoice() ?? DateTime.UtcNow) >= computeMileagesInput.MileageConfigPeriodStartDate.Value
                        && (i.GetDateInvoice() ?? DateTime.UtcNow) <= computeMileagesInput.MileageConfigPeriodEndDate.Value)
                    .ToList()
                : vehicle?.InvoiceList?.Where(i => (i.GetDateInvoice() ?? DateTime.UtcNow).Year == yearToUse).ToList();

            // When the per-assignment cumulation rule is on and the id set is not empty, only
            // invoices sharing one of those assignments stay in the sum.
            if (cumulateByIkrateInfo is { ruleEnabled: true, Item2: var ikRatesAssignmentsIds } &&
                !ikRatesAssignmentsIds.IsNullOrEmpty())
            {
                // The same list is passed as both source and lookup, so the edited invoice comes
                // back only if it was already in the year or period list.
                invoicesInSameYearOrPeriod = GetInvoicesByIkrate(ikRatesAssignmentsIds,
                    invoicesInSameYearOrPeriod,
                    computeMileagesInput?.InvoiceIdBeingEdited,
                    invoicesInSameYearOrPeriod);
            }

            // The vehicle's GetInvoicesExceptCreditAndCredited filter runs last, after the year,
            // period and assignment filters.
            invoicesInSameYearOrPeriod = vehicle.GetInvoicesExceptCreditAndCredited(invoicesInSameYearOrPeriod);

            var administrativePower = vehicle.AdministrativePower;
            // No currentDistance is passed, so the rate covers the full cumulated distance. The
            // slices branch needs compensation to be off, so it is never taken here, even though
            // it would return 0 without a current distance.
            var newRate = GetRateToCompute(
                administrativePower: administrativePower,
                distanceCummul,
                mileageTable,
                out var mileageTableRateValueToUse,
                out var mileageTableConstantValueToUse,
                mileageValueEquationBuilder: mileageValueEquationBuilder,
                usedRates: out var usedRates,
                mileageEquationDetails: out mileageEquationDetails);
            
            // The vehicle's outside distance for the year counts only for yearly, non-by-trip
            // cumulation; otherwise it is zero.
            var outsideKilometers = !hasMileagePerPeriod && (mileageTable.IsByTrip == null || !mileageTable.IsByTrip.Value ) ? vehicle.GetOutsideBrateraDistance(yearToUse, ditanceUnitToUse) : 0;

            // Values that outside distance as one block at its own slice rate and constant, and
            // counts it as already reimbursed.
            var maxValue = ComputeMileage(vehicle.AdministrativePower, outsideKilometers, mileageTable, vehicle.VehicleType);

            var totalValueForCurrentYear = default(decimal);

            if (!invoicesInSameYearOrPeriod.IsNullOrEmpty())
            {
                totalValueForCurrentYear += invoicesInSameYearOrPeriod.Sum(i =>
                {
                    // An invoice is left out only when its expense is marked non-reimbursable and
                    // the reimbursable-only filter is on. A null ToReimburse or an inactive filter
                    // keeps it, and a null value adds 0.
                    var result = i.GetMileageExpenses()?.ToReimburse == true && computeMileagesInput.GetOnlyReimbursableInvoices
                        //ne doit pas prendre en compte les notes de frais non remboursables si le filtre sur les notes de frais remboursables est pas actif
                        || (!(i.GetMileageExpenses()?.ToReimburse == false) || !computeMileagesInput.GetOnlyReimbursableInvoices) ? i.Value : 0;
                    return result.GetValueOrDefault();
                });

                // Subtracted only when the list is not empty. The edited invoice's old value must
                // not count as already paid, because its new value replaces it.
                totalValueForCurrentYear -= invoiceBeingEditedValue;
            }

            // The cumulated slots already include the new distance, so this is the entitlement for
            // the whole total, for example 0.5 × 1000 = 500.
            sumValueToReimburse = newRate*distanceCummul.Sum();
            
            if (IsElectricCarIncreaseApplied(vehicle, mileageTable))
            {
                int electricCarIncreaseValue;

                if (model != null && SettingsHelpers.HasMileageIncreaseForElectricalCarConstant(model.CompanySettings, out electricCarIncreaseValue))
                {
                    electricCarIncreaseValue = electricCarIncreaseValue;
                }
                else
                {
                    electricCarIncreaseValue = 20;
                }

                var electricCarIncreasePercent = (sumValueToReimburse.Value * electricCarIncreaseValue) / 100;
                sumValueToReimburse += electricCarIncreasePercent;
                // The outside-distance value gets the same increase, so both sides of the final
                // difference are on the same basis.
                maxValue += (maxValue * electricCarIncreaseValue) / 100;
                mileageEquationDetails.ElectricCarIncrease = electricCarIncreasePercent;

                if (mileageValueEquationBuilder != null)
                {
                    mileageValueEquationBuilder.ElectricCarIncreasePercentage = electricCarIncreaseValue;
                    mileageValueEquationBuilder.SetValue(sumValueToReimburse.Value);
                }
            }

            sumValueAlreadyReimbursed = maxValue + totalValueForCurrentYear;

            // Can be negative; GetComputedMileage floors the result at zero.
            return sumValueToReimburse.Value - sumValueAlreadyReimbursed.Value;
        }

        /// <summary>
        /// Keeps invoices whose mileage expense carries an assignment id in the set; invoices with
        /// no assignment id are dropped. The edited invoice is then added back from invoiceList if
        /// it is there but was filtered out, so the caller can still subtract its value.
        /// </summary>
        public static List<ExtendedInvoice> GetInvoicesByIkrate(ImmutableHashSet<Guid> ikRatesAssignmentsIds, List<ExtendedInvoice> invoicesInSameYearOrPeriod,
            Guid? editedInvoiceId, List<ExtendedInvoice> invoiceList)
        {
            invoicesInSameYearOrPeriod = invoicesInSameYearOrPeriod
                .Where(invoice =>
                {
                    var mileageExpenses = invoice.GetMileageExpenses();
                    return mileageExpenses is { IkRateAssignmentId: { } ikRateAssignmentId } &&
                           ikRatesAssignmentsIds?.Contains(ikRateAssignmentId) == true;
                }).ToList();


            if (editedInvoiceId.HasValue && invoiceList.Any(invoice => invoice.Id == editedInvoiceId) &&
                !invoicesInSameYearOrPeriod.Any(invoice => invoice.Id == editedInvoiceId.Value))
            {
                invoicesInSameYearOrPeriod.Add(invoiceList.First(invoice => invoice.Id == editedInvoiceId));
            }

            return invoicesInSameYearOrPeriod;
        }

        /// <summary>
        /// True only when the table has a last change date, the edited invoice is found on the
        /// vehicle and the change is later than the invoice's creation date. A missing or unknown
        /// id gives false.
        /// </summary>
        public static bool IsMileageConfigurationChangedAfterInvoiceCreation(ExtendedVehicle vehicle, MileageTable mileageTable, Guid? invoiceIdBeingEdited = null)
        {
            var modifiedInvoice = invoiceIdBeingEdited.HasValue ? vehicle.InvoiceList.FirstOrDefault(i => i.Id == (invoiceIdBeingEdited ?? Guid.Empty)) : null;

            return mileageTable.MileageConfigurationLastChangeDate != null
                && modifiedInvoice != null
                && mileageTable.MileageConfigurationLastChangeDate.Value.CompareTo(modifiedInvoice.DateCreation) > 0;
        }

        /// <summary>
        /// Prices a distance as one block: the cell picked by power row and distance slice gives
        /// distance × rate + constant, for example 5000 × 0.3 + 1000 = 2500. Per-trip tables and
        /// bikes use only the first cell's rate, with no constant.
        /// </summary>
        private static decimal ComputeMileage(int administrativePower, decimal distanceCummul, MileageTable mileageTable, VehicleType vehicleType)
        {
            // Returns 0 before any lookup, so no constant is charged for a zero distance.
            if (distanceCummul == 0)
            {
                return 0;
            }

            var modelIndex = GetListOfPowersIndex(administrativePower, mileageTable);
            var distanceIndex = GetListOfDistancesIndex(distanceCummul, mileageTable);

            if (mileageTable.RateType != RateType.PerTrip && vehicleType != VehicleType.Bike)
            {
                return (distanceCummul * mileageTable.Configuration[modelIndex][distanceIndex].Rate) + (mileageTable.Configuration[modelIndex][distanceIndex].ConstantValue);
            }
            else
            {
                return distanceCummul * mileageTable.Configuration[0][0].Rate;
            }
        }

        /// <summary>
        /// Returns the first row whose power bound is at or above the power, or the last row if
        /// none is. For example, bounds [3, 4, 5, 6, 7] give 2 for power 5 and 4 for power 9.
        /// Per-trip tables and an empty list give 0.
        /// </summary>
        private static int GetListOfPowersIndex(int administrativePower, MileageTable mileageTable)
        {
            if (mileageTable.RateType != RateType.PerTrip)
            {
                for (var i = 0; i < mileageTable.ListOfPowers.Length; i++)
                {
                    if (administrativePower <= mileageTable.ListOfPowers[i] || i == mileageTable.ListOfPowers.Length - 1)
                    {
                        return i;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the first column whose bound is at or above the distance, with -1 marking an
        /// open-ended slice. For example, [5000, 20000, -1] gives 1 for 12000 and 2 for 30000.
        /// Per-trip tables, and a distance above every bound with no -1, give 0.
        /// </summary>
        private static int GetListOfDistancesIndex(decimal distanceCummul, MileageTable mileageTable)
        {
            if (mileageTable.RateType != RateType.PerTrip)
            {
                for (var i = 0; i < mileageTable.ListOfDistances.Length; i++)
                {
                    if (distanceCummul <= mileageTable.ListOfDistances[i] || mileageTable.ListOfDistances[i] == -1)
                    {
                        return i;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Appends one term, preceded by " + " when text is already present; a zero constant is
        /// left out. For example, two calls give "(100 * 0.5) + (50 * 0.3 + 200)".
        /// </summary>
        private static void BuildComputedMileageEquationStr(StringBuilder equation, decimal distance, decimal rate, decimal constant)
        {
            if (equation.Length > 0)
            {
                equation.Append(" + ");
            }

            equation.Append("(" + distance + " * " + rate);

            if (constant != decimal.Zero)
            {
                equation.Append(" + " + constant);
            }

            equation.Append(")");
        }

        /// <summary>
        /// Spreads the new distance over the slices between pivots, starting where the prior
        /// distance ends. Each part is priced at its slice's rate plus constant over the cumulated
        /// distance reached, and the total is divided by the new distance to give a weighted
        /// average rate. Example: pivots [5000, 20000], prior 4000, new 3000, rates 0.6 and 0.4
        /// with no constants give 1000 × 0.6 + 2000 × 0.4 = 1400, returned as 1400 / 3000 ≈ 0.4667.
        /// Each power row needs one column per pivot plus one.
        /// </summary>
        private static decimal GetRateBySlices(int administrativePower, decimal[] distanceCummul, MileageTable mileageTable, MileageValueEquationBuilder mileageValueEquationBuilder, out List<decimal> usedRates, out MileageEquationDetails mileageEquationDetails, decimal? currentDistance)
        {
            usedRates = new List<decimal>();

            mileageEquationDetails = new MileageEquationDetails();

            // A null or zero new distance returns 0 with empty outputs, which also avoids dividing
            // by zero at the end.
            if (currentDistance.IsNullOrZero()) return 0;

            var trips = mileageTable.GetPivotsForByTripMileages();

            // distanceCummul[0] already includes the new distance, so subtracting it gives where
            // this expense starts.
            var previousCumulatedDistance = distanceCummul[0] - currentDistance.Value;
            var newCumulatedDistance = previousCumulatedDistance;
            var kilometersToCompute = currentDistance.Value;
            var tripsIndex = 0;
            decimal kilometersFilling;
            decimal newRate = 0;

            // Finds the first slice whose pivot lies above the starting point; a start equal to a
            // pivot moves on to the next slice. If no pivot qualifies, tripsIndex ends at
            // trips.Length, the open-ended column.
            for (; tripsIndex < trips.Length; tripsIndex++)
            {
                if (previousCumulatedDistance < trips[tripsIndex])
                {
                    break;
                }
            }

            var administrativePowerIndex = GetListOfPowersIndex(administrativePower, mileageTable);

            while (kilometersToCompute != 0)
            {
                // Past the last pivot, the whole remainder goes into the last column at once,
                // which ends the loop.
                if (tripsIndex == trips.Length)
                {
                    newCumulatedDistance += kilometersToCompute;

                    var rateBasedOnCumulatedDistance = GetRateBasedOnCumulatedDistance(newCumulatedDistance, mileageTable.Configuration[administrativePowerIndex][tripsIndex].Rate, mileageTable.Configuration[administrativePowerIndex][tripsIndex].ConstantValue);

                    newRate += kilometersToCompute * rateBasedOnCumulatedDistance;

                    usedRates.Add(mileageTable.Configuration[administrativePowerIndex][tripsIndex].Rate);

                    if (mileageValueEquationBuilder != null)
                    {
                        mileageValueEquationBuilder.AddMileageExpression(kilometersToCompute, newCumulatedDistance, mileageTable.Configuration[administrativePowerIndex][tripsIndex].Rate,
                        mileageTable.Configuration[administrativePowerIndex][tripsIndex].ConstantValue);
                    }

                    mileageEquationDetails.AddMileageExpressionInfo(kilometersToCompute, rateBasedOnCumulatedDistance, 0);

                    kilometersToCompute = 0;
                }
                else
                {
                    if (tripsIndex == 0)
                    {
                        kilometersFilling = Math.Min(kilometersToCompute, trips[tripsIndex] - previousCumulatedDistance);
                    }
                    else
                    {
                        // In the starting slice, the part is limited by the distance left to its
                        // pivot; in later slices, by the slice width.
                        kilometersFilling = Math.Min(kilometersToCompute, Math.Min(trips[tripsIndex] - previousCumulatedDistance, trips[tripsIndex] - trips[tripsIndex-1]));
                    }

                    newCumulatedDistance += kilometersFilling;

                    var rateBasedOnCumulatedDistance = GetRateBasedOnCumulatedDistance(newCumulatedDistance, mileageTable.Configuration[administrativePowerIndex][tripsIndex].Rate, mileageTable.Configuration[administrativePowerIndex][tripsIndex].ConstantValue);

                    newRate += kilometersFilling * rateBasedOnCumulatedDistance;

                    kilometersToCompute -= kilometersFilling;

                    usedRates.Add(mileageTable.Configuration[administrativePowerIndex][tripsIndex].Rate);

                   
                    if (mileageValueEquationBuilder != null)
                    {
                        mileageValueEquationBuilder.AddMileageExpression(kilometersFilling, newCumulatedDistance, mileageTable.Configuration[administrativePowerIndex][tripsIndex].Rate,
                        mileageTable.Configuration[administrativePowerIndex][tripsIndex].ConstantValue);   
                    }

                    mileageEquationDetails.AddMileageExpressionInfo(kilometersFilling, rateBasedOnCumulatedDistance, 0);

                    tripsIndex++;
                }
            }

            // The builder receives the total amount, while the method returns the average rate.
            mileageValueEquationBuilder?.SetValue(newRate);

            return newRate / currentDistance.Value;
        }

        /// <summary>
        /// Returns a per-unit rate for the cumulated distance and exposes the chosen cell's rate
        /// and constant. By-trip tables use ComputeRateByTrip. A zero-constant table without
        /// compensation whose total has passed the first slice uses GetRateBySlices. A non-zero
        /// constant is folded in as constant / total. Otherwise the cell's plain rate is used, and
        /// doRound rounds the result to three decimals.
        /// </summary>
        public static decimal GetRateToCompute(int administrativePower, decimal[] distanceCummul, MileageTable mileageTable, out decimal? mileageTableRateValue, out decimal? mileageTableConstantValue, MileageValueEquationBuilder mileageValueEquationBuilder, out List<decimal> usedRates, out MileageEquationDetails mileageEquationDetails, bool doRound = false, decimal? currentDistance = null, int? trips = null)
        {
            // Turns a null or empty array into one zero total, so element 0 can be read and the
            // lookup lands in the first slice.
            if (distanceCummul.IsNullOrEmpty())
            {
                distanceCummul = new decimal[1];
            }

            var administrativePowerIndex = GetListOfPowersIndex(administrativePower, mileageTable);
            var distanceCummulIndex = GetListOfDistancesIndex(distanceCummul[0], mileageTable);

            mileageTableRateValue = mileageTable.Configuration[administrativePowerIndex][distanceCummulIndex].Rate;
            mileageTableConstantValue = mileageTable.Configuration[administrativePowerIndex][distanceCummulIndex].ConstantValue;

            decimal newRate;

            if (mileageTable.IsByTrip is true && !distanceCummul.IsNullOrEmpty())
            {
                // With a new distance, the trip rate is computed from that distance alone, spread
                // over fresh slots by the trip count (default 1). Prior trips therefore do not
                // change this expense's rate.
                if (currentDistance != null)
                {
                    trips = trips.HasValue ? trips.Value : 1;

                    var tempTrips = mileageTable.GetPivotsForByTripMileages();

                    var distances = new decimal[tempTrips.Length + 1];

                    MileageHelpers.SetCumulatedDistanceForByTripMileages(tempTrips, distances, trips ?? 0, currentDistance ?? 0, false);

                    newRate = ComputeRateByTrip(distances, mileageTable, administrativePowerIndex, mileageValueEquationBuilder, out usedRates, out mileageEquationDetails);
                }
                else
                {
                    newRate = ComputeRateByTrip(distanceCummul, mileageTable, administrativePowerIndex, mileageValueEquationBuilder, out usedRates, out mileageEquationDetails);
                }

            }
            else if (mileageTableConstantValue == 0 && !mileageTable.DoCompensateRateChanges && distanceCummulIndex != 0)
            {
                // Reached only when the total has passed the first slice. At index 0 the whole
                // distance fits in the first slice, and the plain rate below already applies.
                newRate = GetRateBySlices(administrativePower, distanceCummul, mileageTable, mileageValueEquationBuilder, out usedRates, out mileageEquationDetails, currentDistance);
            }
            else if (mileageTableConstantValue != 0 && distanceCummul[0] != 0)
            {
                // For example, a rate of 0.3, a constant of 1000 and a total of 5000 give 0.5.
                newRate = GetRateBasedOnCumulatedDistance(distanceCummul[0], mileageTableRateValue.GetValueOrDefault(), mileageTableConstantValue.GetValueOrDefault());

                usedRates = new List<decimal>{mileageTableRateValue.GetValueOrDefault()};

                SetSimpleMileageEquation(mileageValueEquationBuilder, currentDistance.GetValueOrDefault(), distanceCummul[0], mileageTableRateValue.GetValueOrDefault(), mileageTableConstantValue.GetValueOrDefault(), newRate, mileageTable.DoCompensateRateChanges, out mileageEquationDetails);
            }
            else
            {
                // Also reached with a non-zero constant when the total is zero; the constant is
                // then left out.
                newRate = mileageTableRateValue.Value;
                usedRates = new List<decimal>{mileageTableRateValue.GetValueOrDefault()};

                SetSimpleMileageEquation(mileageValueEquationBuilder, currentDistance.GetValueOrDefault(), distanceCummul[0], mileageTableRateValue.GetValueOrDefault(), 0, newRate, mileageTable.DoCompensateRateChanges, out mileageEquationDetails);
            }
            
            if (doRound)
            {
                newRate = Math.Round(newRate, 3);
            }

            return newRate;
        }

        /// <summary>
        /// Gives the kilometres the yearly allowance still covers at the first cell's rate, minus
        /// the vehicle's outside distance, floored at 0. For example, 200 / 0.25 = 800, and minus
        /// 300 leaves 500. A zero rate returns 0 so there is no division by zero.
        /// </summary>
        public static decimal GetRemainingKilometersForBicycleWithNoCompensationFranceOnly(ExtendedVehicle vehicle, MileageTable mileageTable, int yearToUse, DistanceUnitEnum distanceUnit, Dictionary<string, string> companySettings)
        {
            if (mileageTable.Configuration[0][0].Rate == 0) return 0;

            var remainingAmount = GetMobilityAllowanceFranceOnly(companySettings, yearToUse) / mileageTable.Configuration[0][0].Rate - vehicle.GetOutsideBrateraDistance(yearToUse, distanceUnit);

            return Math.Max(0,remainingAmount);
        }

        /// <summary>
        /// Earlier years get a fixed 200; later years take the company setting for that year, or
        /// 200 when none is set.
        /// </summary>
        public static decimal GetMobilityAllowanceFranceOnly(Dictionary<string, string> companySettings, int yearToUse)
        {
            return yearToUse < 2020 ? new decimal(200) :
                SettingsHelpers.GetMobilityAllowanceSetting(companySettings, yearToUse) ?? new decimal(200);
        }

        /// <summary>
        /// Returns the yearly allowance minus the year's invoices, each counted at its bike
        /// mobility value or else its value, and minus the outside distance at the first rate. The
        /// edited invoice's share is taken back out because its new value replaces it. The result
        /// can be negative, and GetComputedMileage floors it at zero; for example, 200 - 150 - 20 =
        /// 30.
        /// </summary>
        public static decimal GetRemainingAmountForBicycleFranceOnly(ExtendedVehicle vehicle, MileageTable mileageTable, int yearToUse, Dictionary<string, string> companySettings, DistanceUnitEnum distanceUnit, ExtendedInvoice invoiceBeingEdited)
        {
            // An invoice with no date counts as dated now.
            var currentInvoices = vehicle.InvoiceList.Where(i => (i.GetDateInvoice() ?? DateTime.UtcNow).Year == yearToUse).ToList();

            var totalValueForCurrentYear = currentInvoices.Sum(invoice =>
            {
                var mileageExpenses = invoice.GetMileageExpenses();

                return mileageExpenses.BikeMobilityValue ?? invoice.Value.GetValueOrDefault();
            });

            if (invoiceBeingEdited?.Value != null)
            {
                totalValueForCurrentYear -= invoiceBeingEdited.GetMileageExpenses().BikeMobilityValue ?? invoiceBeingEdited.Value.Value;
            }

            var outsideBrateraAmount = vehicle.GetOutsideBrateraDistance(yearToUse, distanceUnit) * mileageTable.Configuration[0][0].Rate;

            return GetMobilityAllowanceFranceOnly(companySettings, yearToUse) - totalValueForCurrentYear - outsideBrateraAmount;
        }


        /// <summary>
        /// Kilometres, unless a miles input meets a table that is not priced per distance.
        /// </summary>
        public static DistanceUnitEnum GetDistanceUnitToUse(DistanceUnitEnum distanceUnit, MileageTable mileageTable)
        {
            return distanceUnit == DistanceUnitEnum.Kilometers || mileageTable.RateType == RateType.PerDistance? DistanceUnitEnum.Kilometers : DistanceUnitEnum.Miles;         
        }

        /// <summary>
        /// Adds one term to the builder and returns details with one entry; when the builder is
        /// null, the details come back empty. With compensation, the term covers the whole
        /// cumulated distance, otherwise only the new distance. The builder's value is that
        /// distance times the computed rate.
        /// </summary>
        public static void SetSimpleMileageEquation(MileageValueEquationBuilder builder, decimal mileageDistance, decimal cumulatedDistance, decimal mileageTableRate, decimal mileageTableConstantValue, decimal computedRate, bool isCompensationEnabled, out MileageEquationDetails mileageEquationDetails)
        {
            mileageEquationDetails = new MileageEquationDetails();
            if (builder == null)
            {
                return;
            }

            var distanceToUse = isCompensationEnabled ? cumulatedDistance :  mileageDistance;
            builder.AddMileageExpression(distanceToUse, cumulatedDistance, mileageTableRate, mileageTableConstantValue);

            //cas particulier où les distances vont n'aller rejoindre aucun palier, check de l'opérateur d'égalité ==
            builder.SetValue(distanceToUse * computedRate);

            // When the distance equals the cumulated distance, the table's rate and constant
            // describe it exactly. Otherwise the constant is already folded into computedRate, so
            // the entry uses that rate with no constant.
            if (distanceToUse.EqualsDecimalsWithPrecision(cumulatedDistance, 0.0001m))
            {
                mileageEquationDetails.AddMileageExpressionInfo(distanceToUse, mileageTableRate, mileageTableConstantValue);
            }
            else
            {
                mileageEquationDetails.AddMileageExpressionInfo(distanceToUse, computedRate, 0);
            }
        }
        /// <summary>
        /// Prices each slot at its column's rate plus constant and returns the total divided by all
        /// the kilometres. For example, [100, 50] with rates 0.5 and 0.3 and constants 0 and 10
        /// give 50 + 25 = 75, a rate of 0.5. The builder receives the total amount.
        /// </summary>
        public static decimal ComputeRateByTrip(decimal[] distanceByTrip, MileageTable mileageTable, int administrativePowerIndex, MileageValueEquationBuilder mileageValueEquationBuilder, out List<decimal> usedRates, out MileageEquationDetails mileageEquationDetails)
        {
            usedRates = new List<decimal>();
            decimal newRate;

            mileageEquationDetails = new MileageEquationDetails();

            // compute total amount of computed mileages
            var value = default(decimal);

            // Stops at the first slot that is not positive, so later slots are not priced.
            for (var i = 0; i < distanceByTrip.Count() && distanceByTrip[i] > 0; i++)
            {
                var currentKilometers = distanceByTrip[i];

                var currentRate = mileageTable.Configuration[administrativePowerIndex][i].Rate;
                var currentConstant = mileageTable.Configuration[administrativePowerIndex][i].ConstantValue;

                usedRates.Add(currentRate);

                value += currentKilometers * currentRate + currentConstant;

                mileageValueEquationBuilder?.AddMileageExpression(distanceByTrip[i], mileageTable.Configuration[administrativePowerIndex][i].Rate, mileageTable.Configuration[administrativePowerIndex][i].ConstantValue);

                mileageEquationDetails.AddMileageExpressionInfo(currentKilometers, currentRate, currentConstant);
            }

            // compute current rate
            var totalKilometers = distanceByTrip.Sum();
            
            // When all distances are zero, the rate is 0 rather than a division by zero.
            if (totalKilometers != 0)
            {
                newRate = value / totalKilometers;
            }
            else
            {
                newRate = 0;
            }

            mileageValueEquationBuilder?.SetValue(value);
            
            return newRate;
        }

        /// <summary>
        /// Turns a fixed constant into a per-unit share as rate + constant / cumulated distance.
        /// For example, 0.3 + 1000 / 5000 = 0.5, so 5000 × 0.5 equals 5000 × 0.3 + 1000. A zero
        /// distance returns 0.
        /// </summary>
        public static decimal GetRateBasedOnCumulatedDistance(decimal cumulatedDistance, decimal mileageTableRate, decimal mileageTableConstantValue)
        {
            if (cumulatedDistance == 0)
            {
                return 0;
            }

            var newRate = mileageTableRate;

            if (mileageTableConstantValue != 0)
            {
                newRate += mileageTableConstantValue / cumulatedDistance;
            }

            return newRate;
        }
    }
}
