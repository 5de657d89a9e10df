/*
 * Currency contract offering lookup by name or by symbol and asynchronous conversion on a given
 * date, taking either Currency objects or currency strings together with an exchange-rates
 * context.
 */
using System;
using NoteDeFraisPortable.Model;
using System.Threading.Tasks;
using Bratera.Foundations.ExchangeRates.Models;

namespace NoteDeFraisPortable.Model
{
	public interface ICurrenciesHandler
    {
        Task InitializeAsync();
        Currency GetCurrencyByName(string currencyName);
        Currency GetCurrencyBySymbol(string currencySymbol);
        Task<ConversionResult> ConvertAsync(Currency from, Currency to, DateTime date, ExchangeRatesContext exchangeRatesContext);
        Task<ConversionResult> ConvertAsync(string from, string to, DateTime date, ExchangeRatesContext exchangeRatesContext);
    }
}
