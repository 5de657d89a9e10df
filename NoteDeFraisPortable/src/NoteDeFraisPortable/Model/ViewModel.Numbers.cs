using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates.Models;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Numbers typed in the forms and shown back, and amounts converted between currencies.
    /// </summary>
    public partial class ViewModel
    {
        private CultureInfo DisplayCulture => User?.GetCulture() ?? CultureInfo.CurrentCulture;

        /// <summary>
        /// Reads an amount typed with either ',' or '.' as decimal separator; when both appear, the first one
        /// is the thousands separator ("1,234.5" and "1.234,5" both give 1234.5).
        /// </summary>
        public bool TryParseDecimal(string strValue, out decimal val)
        {
            val = default;
            if (string.IsNullOrWhiteSpace(strValue))
                return false;

            var text = strValue.Trim().Replace(" ", string.Empty).Replace("\u00A0", string.Empty).Replace("\u202F", string.Empty);
            var lastComma = text.LastIndexOf(',');
            var lastPoint = text.LastIndexOf('.');
            if (lastComma >= 0 && lastPoint >= 0)
                text = lastComma > lastPoint ? text.Replace(".", string.Empty) : text.Replace(",", string.Empty);
            text = text.Replace(',', '.');

            return decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out val);
        }

        public bool TryParseInt(string strValue, out int val)
        {
            val = default;
            return !string.IsNullOrWhiteSpace(strValue) && int.TryParse(strValue.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out val);
        }

        /// <summary>
        /// The values of the strings that are numbers; the others are skipped.
        /// </summary>
        public IEnumerable<decimal> TryParseToDecimal(IList<string> list)
        {
            foreach (var item in list ?? new List<string>())
            {
                if (TryParseDecimal(item, out var value))
                    yield return value;
            }
        }

        /// <summary>
        /// The value with the decimals it has, in the user's culture.
        /// </summary>
        public string TryProcessDecimalToString(decimal decimalValue)
        {
            return decimalValue.ToString("0.############", DisplayCulture);
        }

        /// <summary>
        /// The value with the decimals of the currency, in the user's culture; without a currency, or when
        /// formatUsingCurrency is false, the value as it is.
        /// </summary>
        public string TryProcessDecimalToString(decimal decimalValue, string currency, bool formatUsingCurrency = true)
        {
            if (!formatUsingCurrency || string.IsNullOrEmpty(currency))
                return TryProcessDecimalToString(decimalValue);
            return decimalValue.GetRoundedValueFromCurrency(currency).ToString(GetCurrencyFormatPattern(currency), DisplayCulture);
        }

        public string TryProcessIntToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public string TryProcessIntToString(int value, string language)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null when the string is blank or a number (set in invoiceConvertedValue); a failure with the message otherwise.
        /// </summary>
        public ValidationResult TryGetConvertedValue(string convertedValueStr, out decimal? invoiceConvertedValue, string message)
        {
            invoiceConvertedValue = null;
            if (string.IsNullOrWhiteSpace(convertedValueStr))
                return null;
            if (TryParseDecimal(convertedValueStr, out var value))
            {
                invoiceConvertedValue = value;
                return null;
            }
            return new ValidationResult(ValidationResultState.Failure, message, true);
        }

        #region Currencies handler

        public bool IsCurrenciesHandlerInitialized()
        {
            return _currenciesHandler != null;
        }

        public ICurrenciesHandler TryGetCurrenciesHandler()
        {
            return _currenciesHandler;
        }

        public async Task<ICurrenciesHandler> GetOrInitializeCurrenciesHandler()
        {
            if (_currenciesHandler != null)
                return _currenciesHandler;

            await _currenciesHandlerSemaphore.WaitAsync();
            try
            {
                if (_currenciesHandler == null)
                {
                    var handler = new CurrenciesHandler(Service);
                    await handler.InitializeAsync();
                    _currenciesHandler = handler;
                }
                return _currenciesHandler;
            }
            finally
            {
                _currenciesHandlerSemaphore.Release();
            }
        }

        public void ResetCurrenciesHandler()
        {
            _currenciesHandler = null;
        }

        public void SetExchangeRateElementType(ExchangeRateElementType exchangeRateElementType)
        {
            this.exchangeRateElementType = exchangeRateElementType;
        }

        public void ClearExchangeRateElementType()
        {
            exchangeRateElementType = default;
        }

        #endregion

        #region Conversions

        /// <summary>
        /// The amount in the destination currency: at the given rate when there is one, otherwise at the rate of
        /// the invoice date (today without a date). Null when the amount is not a number or no rate is known.
        /// </summary>
        public async Task<decimal?> ConvertValue(string sourceCurrency, DateTime? invoiceDateInvoice, string invoiceValue, string destinationCurrency, bool formatUsingCurrency = true, string conversionRate = null)
        {
            if (!TryParseDecimal(invoiceValue, out var value))
                return null;

            decimal? converted;
            if (!string.IsNullOrWhiteSpace(conversionRate) && TryParseDecimal(conversionRate, out var rate))
            {
                converted = value * rate;
            }
            else if (string.Equals(sourceCurrency, destinationCurrency, StringComparison.OrdinalIgnoreCase))
            {
                converted = value;
            }
            else
            {
                var currenciesHandler = await GetOrInitializeCurrenciesHandler();
                var result = await currenciesHandler.ConvertAsync(sourceCurrency, destinationCurrency, invoiceDateInvoice ?? DateTime.Today,
                    new ExchangeRatesContext(User?.GetLocalCurrency(), User?.GetLocalCountry(), exchangeRateElementType));
                if (result == null || result.State == ConversionResult.ConversionResultState.Failure)
                    return null;
                converted = value * result.Result;
            }

            return formatUsingCurrency && !string.IsNullOrEmpty(destinationCurrency) ? converted.Value.GetRoundedValueFromCurrency(destinationCurrency) : converted;
        }

        /// <summary>
        /// ConvertValue into the user's local currency, as text.
        /// </summary>
        public Task<string> ConvertValueToDisplay(string invoiceCurrency, DateTime? invoiceDateInvoice, string invoiceValue)
        {
            return ConvertValueToDisplay(invoiceCurrency, invoiceDateInvoice, invoiceValue, User?.GetLocalCurrency());
        }

        /// <summary>
        /// ConvertValue as text; empty when the amount cannot be converted.
        /// </summary>
        public async Task<string> ConvertValueToDisplay(string sourceCurrency, DateTime? invoiceDateInvoice, string invoiceValue, string destinationCurrency, bool formatUsingCurrency = true, string conversionRate = null)
        {
            var converted = await ConvertValue(sourceCurrency, invoiceDateInvoice, invoiceValue, destinationCurrency, formatUsingCurrency, conversionRate);
            return converted.HasValue ? TryProcessDecimalToString(converted.Value, destinationCurrency, formatUsingCurrency) : string.Empty;
        }

        /// <summary>
        /// The amount times the rate, with the decimals of the currency; empty when either is not a number.
        /// </summary>
        public string ComputeConvertedValue(string conversionValueRateStr, string invoiceValueStr, string currency)
        {
            if (!TryParseDecimal(conversionValueRateStr, out var rate) || !TryParseDecimal(invoiceValueStr, out var value))
                return string.Empty;
            return TryProcessDecimalToString(value * rate, currency);
        }

        /// <summary>
        /// The rate that turns the invoice amount into the converted amount (six decimals); empty when either
        /// is not a number or the invoice amount is zero.
        /// </summary>
        public string ComputeConvertedRate(Invoice invoice, string conversionValueStr, string invoiceValueStr, string currency)
        {
            if (!TryParseDecimal(conversionValueStr, out var converted) || !TryParseDecimal(invoiceValueStr, out var value) || value == 0)
                return string.Empty;
            return TryProcessDecimalToString(Math.Round(converted / value, 6));
        }

        #endregion
    }
}
