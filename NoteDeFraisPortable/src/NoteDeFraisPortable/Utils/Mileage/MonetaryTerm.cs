/*
 * Monetary amount tagged with a currency code, converted in place through a strategy delegate
 * supplied by the caller.
 */
using System;
using Bratera.Foundations.ExchangeRates;
using Bratera.Service.Common.Abstractions;

namespace NoteDeFraisPortable.Utils.Mileage
{
    public class MonetaryTerm : MileageMathTerm, IConvertibleToCurrency
    {
        public MonetaryTerm(decimal value, string currency) : base(value)
        {
            Currency = currency;
        }

        public string Currency { get; set; }

        /// <summary>
        /// Convert a monetary value to the requested currency
        /// </summary>
        /// <param name="date">Instance datetime</param>
        /// <param name="toCurrency">Target currency</param>
        /// <param name="conversionStrategy">Convert method</param>
        public void ConvertToCurrency(DateTime date, string toCurrency, ConversionStrategyDelegate conversionStrategy)
        {
            // Currency codes compare case-insensitively, and when they match no conversion is
            // called. Otherwise the strategy receives the value, the date, the target currency and
            // then the current currency. Its result replaces Value before Currency switches to the
            // target.
            if (!Currency.Equals(toCurrency, StringComparison.OrdinalIgnoreCase))
            {
                Value = conversionStrategy(Value, date, toCurrency, Currency);
                Currency = toCurrency;
            }
        }
    }
}
