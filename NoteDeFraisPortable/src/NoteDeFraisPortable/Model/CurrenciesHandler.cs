/*
 * Lists the currencies the app knows and gives the factor between two currency codes at one day's
 * rates. InitializeAsync must run before the lookup methods, which return null until it has.
 * ConvertAsync returns early for missing or equal codes, then divides the two codes' rates from
 * GetRates. GetRates fetches each day's table from the service once per date and context, then
 * caches it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Foundations.Globalization;
using Bratera.Service.Client;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// The currencies known to the app and their conversion at the rate of a date. The currencies come from
    /// CountriesManager; the rates of a date are asked once to the server (each currency's value in the user's
    /// currency) and kept.
    /// </summary>
    public class CurrenciesHandler : ICurrenciesHandler
    {
        private readonly IBrateraBaseClient service;
        /// <summary>
        /// Each cache key is a day, a local currency, a local country and an element type. Its
        /// table maps an upper-case currency code to its rate, with the local currency set to 1.
        /// Nothing in this class removes an entry.
        /// </summary>
        private readonly ConcurrentDictionary<(DateTime, string, string, ExchangeRateElementType), Dictionary<string, decimal>> ratesByDate =
            new ConcurrentDictionary<(DateTime, string, string, ExchangeRateElementType), Dictionary<string, decimal>>();
        private List<Currency> currencies;

        public CurrenciesHandler(IBrateraBaseClient service)
        {
            this.service = service;
        }

        public Task InitializeAsync()
        {
            // When a currency has no English name, its code is used as the name as well.
            currencies = CountriesManager.GetCurrenciesNames()
                .Select(c => new Currency(c.Name != null && c.Name.TryGetValue("en", out var name) ? name : c.Code, c.Code))
                .ToList();
            return Task.CompletedTask;
        }

        public Currency GetCurrencyByName(string currencyName)
        {
            // Matches the name or the symbol, ignoring case, and returns the first hit.
            return currencies?.FirstOrDefault(c => string.Equals(c.Name, currencyName, StringComparison.OrdinalIgnoreCase) || string.Equals(c.Symbol, currencyName, StringComparison.OrdinalIgnoreCase));
        }

        public Currency GetCurrencyBySymbol(string currencySymbol)
        {
            return currencies?.FirstOrDefault(c => string.Equals(c.Symbol, currencySymbol, StringComparison.OrdinalIgnoreCase));
        }

        public Task<ConversionResult> ConvertAsync(Currency from, Currency to, DateTime date, ExchangeRatesContext exchangeRatesContext)
        {
            return ConvertAsync(from?.Symbol, to?.Symbol, date, exchangeRatesContext);
        }

        public async Task<ConversionResult> ConvertAsync(string from, string to, DateTime date, ExchangeRatesContext exchangeRatesContext)
        {
            if (string.IsNullOrEmpty(from) || string.IsNullOrEmpty(to))
                return new ConversionResult { State = ConversionResult.ConversionResultState.Failure };

            if (string.Equals(from, to, StringComparison.OrdinalIgnoreCase))
                return new ConversionResult { State = ConversionResult.ConversionResultState.Success, Result = 1m };

            // Only the day part of the date is kept, so all times within one day share a cache
            // entry.
            var rates = await GetRates(date.Date, exchangeRatesContext);
            // A zero target rate counts as unknown. For example, with local EUR, USD at 0.9 and
            // GBP at 1.15, converting USD to GBP gives 0.9 / 1.15 ≈ 0.7826.
            if (rates != null && rates.TryGetValue(from.ToUpperInvariant(), out var fromRate) && rates.TryGetValue(to.ToUpperInvariant(), out var toRate) && toRate != 0)
                return new ConversionResult { State = ConversionResult.ConversionResultState.Success, Result = fromRate / toRate };

            return new ConversionResult { State = ConversionResult.ConversionResultState.Failure };
        }

        private async Task<Dictionary<string, decimal>> GetRates(DateTime date, ExchangeRatesContext context)
        {
            // A null context and a context with all fields null give the same key. A missing
            // element type becomes the enum's default.
            var key = (date, context?.LocalCurrency, context?.LocalCountry, context?.ElementType ?? default);
            if (ratesByDate.TryGetValue(key, out var known))
                return known;

            var outputs = await service.GetCurrencies(new List<DateTime> { date }, context?.LocalCurrency, context?.LocalCountry, exchangeRateElementType: context?.ElementType ?? default);
            // A null answer is not cached, so the next call for this key asks the service again.
            if (outputs == null)
                return null;

            var rates = new Dictionary<string, decimal>();
            foreach (var output in outputs.Where(o => o?.Symbol != null && o.Rates != null))
            {
                // Takes the latest rate dated on or before the day, or the earliest rate when all
                // are later. For example, with rates on the 3rd and the 10th, both the 5th and the
                // 1st get the 3rd's rate.
                var rate = output.Rates.Where(r => r.Key.Date <= date).OrderByDescending(r => r.Key).Select(r => (decimal?)r.Value).FirstOrDefault()
                    ?? output.Rates.OrderBy(r => r.Key).Select(r => (decimal?)r.Value).FirstOrDefault();
                if (rate.HasValue)
                    rates[output.Symbol.ToUpperInvariant()] = rate.Value;
            }
            // The local currency is pinned to 1 even if the service sent no rate for it, which
            // anchors every ratio.
            if (!string.IsNullOrEmpty(context?.LocalCurrency))
                rates[context.LocalCurrency.ToUpperInvariant()] = 1m;

            // An empty table is cached as well, so later conversions for that day fail without
            // another request.
            ratesByDate[key] = rates;
            return rates;
        }
    }
}
