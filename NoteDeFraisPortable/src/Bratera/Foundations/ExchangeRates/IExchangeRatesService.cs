using System;
using Bratera.Foundations.ExchangeRates.Models;

namespace Bratera.Foundations.ExchangeRates
{
    /// <summary>
    /// Converts an amount from one currency to another at the rate of the given date.
    /// </summary>
    public interface IExchangeRatesService
    {
        decimal Convert(decimal value, DateTime date, string toCurrency, string fromCurrency, ExchangeRatesContext exchangeRatesContext = null);
    }
}
