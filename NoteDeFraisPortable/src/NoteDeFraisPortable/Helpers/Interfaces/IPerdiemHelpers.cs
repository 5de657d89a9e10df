/*
 * Declares per-diem operations: computing daily expenses or a full expense set, each also handing
 * back a total through an out parameter, choosing configurations by year, activity, country and
 * type, and building a currency converter. The converter's type, Func<decimal, string, decimal>,
 * is exactly the currencyConverter parameter of both compute methods, so one call's result can
 * feed the other.
 */
using System;
using System.Collections.Generic;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.ExchangeRates.Models;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Helpers.Interfaces
{
    public interface IPerdiemHelpers
    {
        /// <summary>
        /// userConfigurationSettings is optional here, after the out parameter, but required in
        /// ComputePerDiemExpenses.
        /// </summary>
        List<PerDiemDailyExpenses> ComputePerDiemDailyExpensesList(List<PerDiemDailyExpenses> dailyExpenses, PerDiemDailyExpenses dayExpense,
            List<IPerdiemConfiguration> perDiemConfigList, string userLocalCountry, bool userHasCustomPerDiem, string companyCurrency,
            Func<decimal, string, decimal> currencyConverter, bool isInOfficeRegion, out decimal totalValue, Dictionary<string, string> userConfigurationSettings = null);

        PerDiemExpenses ComputePerDiemExpenses(string name, List<TripStep> tripSteps, DeductedItems deductionFlag, List<IPerdiemConfiguration> perDiemConfigList, int companyLocalDateTimeOffsetInHours,
            string userLocalCountry, bool userHasCustomPerDiem, Func<decimal, string, decimal> currencyConverter, Dictionary<string, string> userConfigurationSettings, ExtraPerDiemData extraPerDiemData, out decimal totalValue);

        IPerdiemConfiguration GetLastActivePerdiemConfig(List<IPerdiemConfiguration> perDiemConfiguration, int? year = null);

        Dictionary<string, List<IPerdiemConfiguration>> GetFullPerdiemConfiguration(bool isActive = false);

        PerdiemCalculationPeriodType GetPerdiemCalculationPeriodType(List<IPerdiemConfiguration> perDiemConfiguration);

        /// <summary>
        /// Returns the concrete PerDiemConfiguration and defaults to calendar-day periods.
        /// </summary>
        PerDiemConfiguration GetPerDiemConfig(string countryCode, int year, bool isActive, PerDiemType perdiemType, PerdiemCalculationPeriodType perdiemCalculationPeriodType = PerdiemCalculationPeriodType.CalendarDay);
        /// <summary>
        /// As an out parameter, activePerDiemConfig is always assigned when the method returns,
        /// whatever the bool.
        /// </summary>
        bool IsActiveLastPerdiemConfig(List<IPerdiemConfiguration> perDiemConfiguration, out IPerdiemConfiguration activePerDiemConfig);

        bool IsPerdiemCountry(string countryCode, bool isCompanyCreationContext = false);
        Func<decimal, string, decimal> GetConverterToPerdiemConfigCurrency(IExchangeRatesService exchangeRatesService, DateTime utcNow,string perdiemConfigurationCurrency, ExchangeRatesContext exchangeRatesContext = null);
    }
}
