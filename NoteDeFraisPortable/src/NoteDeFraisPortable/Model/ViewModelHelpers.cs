using System;
using System.Collections.Generic;
using System.Globalization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Helpers the screens and the ViewModel share to show and read the ViewModel's values.
    /// </summary>
    public static partial class ViewModelHelpers
    {
        /// <summary>
        /// The amount with the decimals of the currency, in the user's culture.
        /// </summary>
        public static string TryProcessDecimalToString(IViewModel model, decimal value, string currency)
        {
            return model.TryProcessDecimalToString(value, currency);
        }

        public static string TryProcessDecimalToString(this decimal value, IViewModel model, string currency)
        {
            return model.TryProcessDecimalToString(value, currency);
        }

        /// <summary>
        /// The amount rounded to the given number of decimals (at least the currency's) in the given culture.
        /// </summary>
        public static string TryProcessDecimalToString(decimal value, string currency, string language, CultureInfo culture, int minimumPrecision)
        {
            var rounded = value.GetRoundedValueFromCurrency(currency, minimumPrecision);
            return rounded.ToString(ViewModel.GetCurrencyFormatPattern(currency, minimumPrecision), culture ?? BaseLocalizedCulture(language));
        }

        public static string ToLocalizedShortDateString(DateTime date, IFormatProvider provider, string format = null)
        {
            return date.ToLocalizedShortDateString(provider, format);
        }

        /// <summary>
        /// Null for no date.
        /// </summary>
        public static string ToLocalizedShortDateString(DateTime? date, IFormatProvider provider)
        {
            return date.HasValue ? date.Value.ToLocalizedShortDateString(provider) : null;
        }

        public static string ToLocalizedShortDateString(DateTime date, string format)
        {
            return date.ToLocalizedShortDateString(ViewModel.Current?.User?.GetCulture(), format);
        }

        /// <summary>
        /// The date written in the user's culture, or null when the text is no date.
        /// </summary>
        public static DateTime? TryFromLocalizedShortDateString(this string value)
        {
            return value.TryFromLocalizedShortDateString(ViewModel.Current?.User?.GetCulture());
        }

        /// <summary>
        /// The date written in the culture of the model's user, or null when the text is no date.
        /// </summary>
        public static DateTime? TryFromLocalizedShortDateString(this string value, IViewModel model)
        {
            return value.TryFromLocalizedShortDateString(model?.User?.GetCulture());
        }

        /// <summary>
        /// A mission submitted and waiting for its current validator.
        /// </summary>
        public static bool IsInValidation(this ExtendedMission mission)
        {
            return mission != null && MissionsHelpers.IsInValidationState(mission.State, mission.CurrentValidator_Id);
        }

        /// <summary>
        /// Meals are described with the short French list (company setting MealDetailsVersion2 = "simpleFR").
        /// </summary>
        public static bool IsSimpleFRMealDetails(IViewModel model)
        {
            var version = SettingsHelpers.GetMealDetailsVersion(model?.CompanySettings);
            return string.Equals(version, "simpleFR", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The company reimburses categories at rates (setting HasCategoriesReimbursementRates).
        /// </summary>
        public static bool HasReimbursableRates(this Dictionary<string, string> companyConfigurationSettings)
        {
            return SettingsHelpers.HasCategoriesReimbursementRates(companyConfigurationSettings);
        }

        /// <summary>
        /// Rates are offered when the company uses them, the category has some and the expense is to be reimbursed.
        /// </summary>
        public static bool ShouldShowReimbursementRates(this IViewModel model, string reimbursementRatesStr, bool isToReimburse)
        {
            return isToReimburse
                && !string.IsNullOrWhiteSpace(reimbursementRatesStr)
                && SettingsHelpers.HasCategoriesReimbursementRates(model?.CompanySettings);
        }

        private static CultureInfo BaseLocalizedCulture(string language)
        {
            return string.IsNullOrEmpty(language) ? CultureInfo.CurrentCulture : Bratera.Foundations.Globalization.BaseLocalizedResourceManager.GetCultureInfo(language);
        }
    }
}
