using System;
using System.Collections.Generic;
using System.Globalization;

namespace Bratera.Foundations.DotNetExtensions
{
    public static class CurrencyHelpers
    {
        /// <summary>
        /// ISO 4217 currencies whose minor unit is not the cent.
        /// </summary>
        private static readonly Dictionary<string, int> DigitsOtherThanTwo = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "BIF", 0 }, { "CLP", 0 }, { "DJF", 0 }, { "GNF", 0 }, { "ISK", 0 }, { "JPY", 0 }, { "KMF", 0 },
            { "KRW", 0 }, { "PYG", 0 }, { "RWF", 0 }, { "UGX", 0 }, { "UYI", 0 }, { "VND", 0 }, { "VUV", 0 },
            { "XAF", 0 }, { "XOF", 0 }, { "XPF", 0 },
            { "BHD", 3 }, { "IQD", 3 }, { "JOD", 3 }, { "KWD", 3 }, { "LYD", 3 }, { "OMR", 3 }, { "TND", 3 },
        };

        /// <summary>
        /// The number of decimals of an amount in the given currency: two unless ISO 4217 says
        /// otherwise, and two for an unknown or missing code.
        /// </summary>
        public static int GetCurrencyDigitsCount(this string currency)
        {
            return currency != null && DigitsOtherThanTwo.TryGetValue(currency.Trim(), out var digits) ? digits : 2;
        }

        /// <summary>
        /// The number format of an amount in the currency, e.g. "0.00" for EUR, with at least minimumPrecision
        /// decimals.
        /// </summary>
        public static string GetCurrencyFormatPattern(this string currency, int minimumPrecision = 0)
        {
            return "0." + new string('0', Math.Max(GetCurrencyDigitsCount(currency), minimumPrecision));
        }
    
        /// <summary>
        /// The value rounded (half away from zero) to the decimals of the currency, or to
        /// minimumPrecision decimals when that is more.
        /// </summary>
        public static decimal GetRoundedValueFromCurrency(this decimal value, string currency, int minimumPrecision = 0)
        {
            return Math.Round(value, Math.Max(GetCurrencyDigitsCount(currency), minimumPrecision), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The value rounded to the decimals of the currency.
        /// </summary>
        public static decimal RoundForCurrency(this decimal value, string currency)
        {
            return GetRoundedValueFromCurrency(value, currency);
        }

        public static decimal? RoundForCurrency(this decimal? value, string currency)
        {
            return value.HasValue ? RoundForCurrency(value.Value, currency) : (decimal?)null;
        }

        /// <summary>
        /// The amount with the decimals of its currency, in the current culture, followed by the
        /// currency code, e.g. "12.50 EUR".
        /// </summary>
        public static string ToStringAmountWithCurrency(this decimal value, string currency)
        {
            var amount = RoundForCurrency(value, currency).ToString("N" + GetCurrencyDigitsCount(currency), CultureInfo.CurrentCulture);
            return string.IsNullOrWhiteSpace(currency) ? amount : amount + " " + currency;
        }
    }
}
