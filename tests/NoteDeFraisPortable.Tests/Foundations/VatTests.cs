/*
 * Tests VAT handling for expenses: storing a breakdown on an expense and reading it back, dropping
 * zero rows, and checking whether a breakdown fits a total within a currency-dependent tolerance.
 * It also covers deriving average rates and VAT amounts, building a breakdown from candidate
 * receipt lines, choosing known rates by country, date, city and category, and the tolerant
 * decimal comparer. The Dec helper turns semicolon-separated invariant strings into decimal
 * arrays, nullable decimals and UTC dates, so theory rows can carry them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bratera.Common.Taxes;
using NoteDeFraisPortable.Model;
using Xunit;

namespace NoteDeFraisPortable.Tests.Foundations
{
    internal static class Dec
    {
        /// <summary>
        /// Invariant parsing keeps the dot as separator on any machine, and a null string stays
        /// null so theory rows can leave an argument out.
        /// </summary>
        public static decimal[] A(string s) => s == null ? null : s.Split(';').Select(x => decimal.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        public static decimal? N(string s) => s == null ? (decimal?)null : decimal.Parse(s, CultureInfo.InvariantCulture);
        /// <summary>
        /// AssumeUniversal with AdjustToUniversal reads an unzoned date as UTC and returns it with
        /// UTC kind.
        /// </summary>
        public static DateTime? Date(string s) => s == null ? (DateTime?)null : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
    }

    public class VatTests
    {
        /// <summary>
        /// Carries just the three members the VAT extensions read and write: the serialized
        /// breakdown, the average rate and the total.
        /// </summary>
        private class Expense : IWithVAT
        {
            public string VATStr { get; set; }
            public decimal? VATAvgRate { get; set; }
            public decimal? Value { get; set; }
        }

        [Fact]
        public void Job_ReceiptVatIsStoredOnTheExpenseAndReadBack()
        {
            var expense = new Expense { Value = 131m };
            // Arguments are rate and value pairs: 10 % with 1, then 20 % with 20.
            expense.SetVAT(10m, 1m, 20m, 20m);

            var vat = expense.GetVAT();
            Assert.Equal(new[] { 10m, 20m }, vat.Rates);
            Assert.Equal(new[] { 1m, 20m }, vat.Values);
            Assert.Equal(19.1m, expense.VATAvgRate); // 21 of 110, one decimal
            // The bases are 10 for 1 at 10 % and 100 for 20 at 20 %, so 110 plus 21 tax equals the
            // 131 value.
            Assert.True(vat.IsCompatibleWithTTCValue(131m, "EUR", "FR"));
        }

        [Fact]
        public void SetVAT_OnRefundForcesEveryAmountNegative()
        {
            var expense = new Expense { Value = -120m };
            // The negative value marks a refund, so the positive tax and tax-free amounts are
            // stored negated and the tip, already negative, stays negative.
            expense.SetVAT(new VAT(new[] { 20m }, new[] { 20m }, 5m, -2m));

            var vat = expense.GetVAT();
            Assert.Equal(new[] { -20m }, vat.Values);
            Assert.Equal(-5m, vat.VatFreeAmount);
            Assert.Equal(-2m, vat.Tips);
            // GetVatFreeAmount reads the stored breakdown, so it reflects the sign change.
            Assert.Equal(-5m, expense.GetVatFreeAmount());
        }

        [Fact]
        public void SetVAT_KeepsTaxFreeOnlyBreakdownWithoutAverageRate()
        {
            var expense = new Expense { Value = 10m };
            // With only a tax-free amount, the breakdown is still stored, but without rates there
            // is nothing to average.
            expense.SetVAT(new VAT { VatFreeAmount = 10m });

            Assert.NotNull(expense.VATStr);
            Assert.Null(expense.VATAvgRate);
            Assert.Equal(10m, expense.GetVatFreeAmount());
        }

        [Fact]
        public void SetVAT_ClearsStoredFieldsWhenArraysDoNotMatch()
        {
            var expense = new Expense { Value = 120m };
            expense.SetVAT(20m, 20m);
            // One rate with two values is inconsistent, so both fields are cleared, which drops
            // the earlier valid breakdown as well.
            expense.SetVAT(new VAT { Rates = new[] { 20m }, Values = new[] { 1m, 2m } });

            Assert.Null(expense.VATStr);
            Assert.Null(expense.VATAvgRate);
            // With nothing stored, the tax-free amount reads as 0, not null.
            Assert.Equal(0m, expense.GetVatFreeAmount());
        }

        [Theory]
        [InlineData("20;0", "2;0", "20", "2")]
        [InlineData("0;20;0", "0;2;0", "20", "2")] // shape built by VAT(rate1?, value1?, ...) with only the 2nd row set
        public void RemoveZeroVatRateWithZeroValue_DropsZeroRowsKeepingTaxableAmountsAligned(string rates, string values, string expRates, string expValues)
        {
            // Each taxable amount is five times its value, so the assertions can tell whether it
            // was removed together with its row.
            var taxable = Dec.A(values).Select(v => (decimal?)(v * 5)).ToArray();
            var result = VAT.RemoveZeroVatRateWithZeroValue(new VAT(Dec.A(values), Dec.A(rates), taxable));

            Assert.Equal(Dec.A(expRates), result.Rates);
            Assert.Equal(Dec.A(expValues), result.Values);
            Assert.Equal(Dec.A(expValues).Select(v => (decimal?)(v * 5)), result.TaxableAmounts);
        }

        [Fact]
        public void RemoveZeroVatRateWithZeroValue_KeepsLastRowAndRowsWhoseZerosDoNotLineUp()
        {
            var single = new VAT(0m, 0m);
            var misaligned = new VAT(new[] { 5m, 0m }, new[] { 0m, 20m });

            // A lone zero row is kept, zeros that fall on different rows come back as the same
            // instance untouched, and null passes through.
            Assert.Same(single, VAT.RemoveZeroVatRateWithZeroValue(single));
            Assert.Same(misaligned, VAT.RemoveZeroVatRateWithZeroValue(misaligned));
            Assert.Null(VAT.RemoveZeroVatRateWithZeroValue(null));
        }

        [Theory]
        [InlineData("120.07", "20", "20", "EUR", "FR", false, true)]   // within 3*50/20 = 7.5 cents
        [InlineData("120.08", "20", "20", "EUR", "FR", false, null)]   // total above, no 0 % row
        [InlineData("100", "20", "20", "EUR", "FR", false, false)]     // base + tax above total
        [InlineData("200", "20;0", "20;0", "EUR", "FR", false, true)]  // 0 % row explains the gap
        [InlineData("120", "70", "20", "EUR", "FR", false, false)]     // single tax above half the total
        [InlineData("-120", "20", "20", "EUR", "FR", false, false)]    // sign differs from total
        [InlineData("120", "20;1", "20;0", "EUR", "FR", false, false)] // 0 % row with a value
        [InlineData("1207", "200", "20", "JPY", "FR", false, true)]    // no minor unit: 7 units
        [InlineData("1207", "200", "20", "JPY", "FR", true, null)]     // OCR always uses 2 digits
        [InlineData("114.98", "5;9.975", "5;9.975", "CAD", "CA", false, true)]  // CA keeps last base only
        [InlineData("114.98", "5;9.975", "5;9.975", "CAD", "FR", false, false)]
        public void IsCompatibleWithTTCValue_FollowsToleranceAndRowRules(string total, string values, string rates, string currency, string country, bool ocr, bool? expected)
        {
            // Each base is the value times 100 over the rate, so 20 at 20 % gives 100. The result
            // has three states: true when bases plus tax fit the total, false when the breakdown
            // contradicts it, and null when the total is higher with nothing to explain the gap.
            // For Canada the two rows share one base, 100 + 5 + 9.975 = 114.975, while elsewhere
            // two bases of 100 give 214.975.
            var vat = new VAT(Dec.A(values), Dec.A(rates));
            Assert.Equal(expected, vat.IsCompatibleWithTTCValue(Dec.N(total).Value, currency, country, isForOCR: ocr));
        }

        [Fact]
        public void IsCompatibleWithTTCValue_TakesOutTaxFreeAmountAndAddsSpanishSurcharge()
        {
            // A 30 tax-free amount plus base 100 and tax 20 makes 150.
            Assert.True(new VAT(new[] { 20m }, new[] { 20m }, 30m, null).IsCompatibleWithTTCValue(150m, "EUR", "FR"));

            var es = new VAT(21m, 21m);
            // With the 5.2 surcharge on the 21 % rate, 100 + 21 + 5.2 = 126.2. Without it the
            // total is 5.2 too high and the result is unknown.
            Assert.True(es.IsCompatibleWithTTCValue(126.2m, "EUR", "ES", equivalenceSurchargeForES: new Dictionary<decimal, decimal> { { 21m, 5.2m } }));
            Assert.Null(es.IsCompatibleWithTTCValue(126.2m, "EUR", "ES"));
        }

        [Theory]
        [InlineData("5.5", "5.5", "999", "5.5")]     // a single rate is returned as is
        [InlineData("10;10", "10;20", "170", "13.3")] // 20 of 150
        [InlineData("10;10", "10;20", "20", "0")]     // tax not below total
        public void GetAvgRate(string values, string rates, string total, string expected)
        {
            // Apart from the single-rate case, the average is total tax over total minus tax,
            // rounded to one decimal, and 0 when that difference is not positive.
            Assert.Equal(Dec.N(expected), new VAT(Dec.A(values), Dec.A(rates)).GetAvgRate(Dec.N(total).Value));
        }

        [Theory]
        [InlineData("20", "120", "EUR", null, "20")]
        [InlineData("20", "150", "EUR", "30", "20")]   // tax-free part taken out first
        [InlineData("10", "1000", "JPY", null, "91")]  // rounded to the currency's 0 digits
        [InlineData("25", "0.125", "EUR", null, "0.03")] // 0.025 rounds away from zero
        [InlineData("20", null, "EUR", null, "0")]
        public void GetVatValueFromRateAndCurrency(string rate, string value, string currency, string vatFree, string expected)
        {
            // The VAT is taken from a tax-inclusive amount as (value minus tax-free) times rate
            // over (100 plus rate), rounded to the currency's digits. For example, 1000 JPY at 10
            // % gives 90.9, hence 91, and a null value gives 0.
            Assert.Equal(Dec.N(expected), VAT.GetVatValueFromRateAndCurrency(Dec.N(rate).Value, Dec.N(value), currency, Dec.N(vatFree)));
        }

        /// <summary>
        /// Rates that a derived rate can be snapped to.
        /// </summary>
        private static readonly List<decimal> KnownRates = new List<decimal> { 5.5m, 10m, 20m };

        /// <summary>
        /// Each dictionary is one candidate reading of the receipt, mapping a rate to its VAT
        /// value, which may be unknown.
        /// </summary>
        private static List<Dictionary<decimal, decimal?>> Lines(params Dictionary<decimal, decimal?>[] lines) => lines.ToList();

        [Fact]
        public void CreateVatFromVatLines_ComputesMissingValueOrSnapsDerivedRate()
        {
            // A line with a rate and no value gets its value from the total: 20 % of 120
            // tax-inclusive is 20.
            var fromRate = VAT.CreateVatFromVatLines(Lines(new Dictionary<decimal, decimal?> { { 20m, null } }), KnownRates, 120m, "EUR", "FR", null);
            Assert.Equal(new[] { 20m }, fromRate.Values);

            // 20.01 of 99.99 gives 20.01 %, snapped to the known 20 %
            var fromValue = VAT.CreateVatFromVatLines(Lines(new Dictionary<decimal, decimal?> { { 0m, 20.01m } }), KnownRates, 120m, "EUR", "FR", null);
            // The zero key marks the rate as unknown, and the value is kept as read.
            Assert.Equal(new[] { 20m }, fromValue.Rates);
            Assert.Equal(new[] { 20.01m }, fromValue.Values);
        }

        [Fact]
        public void CreateVatFromVatLines_SkipsUnfitCandidateAndSortsRowsByRate()
        {
            var lines = Lines(
                new Dictionary<decimal, decimal?> { { 20m, 20m } },
                new Dictionary<decimal, decimal?> { { 20m, 20m }, { 10m, 1m } });

            // The first candidate explains only 120 of 131, so it is skipped. The second adds 10 %
            // with 1, giving bases of 110 and tax of 21, and its rows come back sorted by rate.
            var vat = VAT.CreateVatFromVatLines(lines, KnownRates, 131m, "EUR", "FR", null);

            Assert.Equal(new[] { 10m, 20m }, vat.Rates);
            Assert.Equal(new[] { 1m, 20m }, vat.Values);
        }

        [Fact]
        public void CreateVatFromVatLines_RemovesTipAndRetriesWithDiscount()
        {
            var line = Lines(new Dictionary<decimal, decimal?> { { 20m, 20m } });

            // Taking the 5 tip off 125 leaves 120, which fits base 100 plus tax 20. The discount
            // of 10 lets 110 succeed on a retry, and without a discount 110 cannot be explained.
            Assert.NotNull(VAT.CreateVatFromVatLines(line, KnownRates, 125m, "EUR", "FR", null, tipValue: 5m));
            Assert.NotNull(VAT.CreateVatFromVatLines(line, KnownRates, 110m, "EUR", "FR", 10m));
            Assert.Null(VAT.CreateVatFromVatLines(line, KnownRates, 110m, "EUR", "FR", null));
        }

        /// <summary>
        /// Rows pair a country with an optional bill date, current date, city and category.
        /// Countries whose lists change over time are tested on both sides of each switch, and a
        /// missing bill date yields the newest list.
        /// </summary>
        [Theory]
        [InlineData("FR", "2010-05-01", null, "AJACCIO", null, "0.90;2.10;5.50;10;13;20")] // Corsica before year guard
        [InlineData("FR", "2013-12-31", null, "Paris", null, "5.5;7;8;10;19.6")]
        [InlineData("FR", null, null, null, null, "1.75;20;0.90;2.10;5.50;10;13;20")]     // extra rates first, kept twice
        [InlineData("DE", "2020-07-01", null, null, null, "5;7;16;19")]
        [InlineData("DE", "2021-01-01", null, null, null, "7;19")]
        [InlineData("IE", "2021-02-27", null, null, null, "4.8;9;13.5;21;23")]
        [InlineData("IE", "2021-02-28", null, null, null, "4.8;9;13.5;23")]
        [InlineData("NO", "2020-04-01", null, null, null, "11.1;6;15;25")]
        [InlineData("NO", "2021-06-30", null, null, null, "11.1;12;15;25")]
        [InlineData("GB", "2021-10-01", null, null, null, "5;12.5;20")]
        [InlineData("GB", "2022-03-01", null, null, null, "20;17.5;15;12.5;5;2")]
        [InlineData("US", "2017-06-01", null, null, null, "4.0;4.712;6.5;6.875;7;8.6;10")]
        [InlineData("US", null, null, null, null, "3;4;4.712;5;5.6;6;6.35;6.5;6.875;7;7.1;7.2;7.7;8;8.2;8.4;8.5;8.6;8.85;8.88;8.9;9.5;9.6;10;11;12;13;18;19;20;21")]
        [InlineData("GP", null, null, null, null, "1.05;1.75;2.10;8.5")]
        [InlineData("TN", "2019-03-01", "2017-03-01", null, null, "6;12;18")] // either date before 2018
        [InlineData("TN", "2019-03-01", "2019-03-01", null, null, "7;13;19")]
        [InlineData("PT", null, null, "funchal", "fuel", "5;12;22")]             // region wins over category
        [InlineData("PT", null, null, "Terceira", null, "4;9;18")]
        [InlineData("PT", null, null, "Lisboa", "fuel", "13")]
        [InlineData("PT", null, null, "Lisboa", "health", "6")]
        [InlineData("PT", null, null, "Lisboa", "Fuel", "6;13;23")]              // category is case-sensitive
        [InlineData("ES", "2018-06-01", null, "Las Palmas", null, "3;7;9.5;13.5;20;35")]
        [InlineData("ES", "2019-06-01", null, "Arona", null, "3;6.5;9.5;13.5;20;35")]
        [InlineData("ES", null, null, "tenerife", null, "3;7;9.5;15;20;35")]
        [InlineData("ES", null, null, "Madrid", null, "4;10;21")]
        [InlineData("CH", "2007-06-01", null, null, "lodging", "7.6")]
        [InlineData("CH", "2017-06-01", null, null, "lodging", "3.8")]
        [InlineData("CH", "2017-06-01", null, null, "food", "2.5;3.8;8.0")]
        [InlineData("CH", "2018-06-01", null, null, "lodging", "3.7")]
        [InlineData("CH", null, null, null, null, "2.5;3.7;7.7")]
        [InlineData("NL", "2018-06-01", null, null, null, "6;21")]
        [InlineData("NL", null, null, null, null, "9;21")]
        [InlineData("SG", "2022-12-31", null, null, null, "7")]
        [InlineData("SG", "2023-01-01", null, null, null, "8")]
        [InlineData("SG", null, null, null, null, "9")]
        [InlineData("LU", "2022-06-01", null, null, null, "3;8;14;17")]
        [InlineData("LU", null, null, null, null, "3;7;13;16")]
        [InlineData("RO", "2016-06-01", null, null, "food", "9")]
        [InlineData("RO", "2016-06-01", null, null, null, "5;9;20")]
        [InlineData("RO", "2017-06-01", null, null, null, "5;9;19")]
        [InlineData("SN", null, null, null, "hotel", "10;18")]
        [InlineData("SN", null, null, null, null, "10;17;18")]
        [InlineData("CA", null, null, null, null, "6;7;8;5;11;12;13;14.975;15;5;15;9.975")]
        [InlineData("ZZ", null, null, null, null, null)]
        public void KnownVatProvider_PicksRatesByCountryDateCityAndCategory(string country, string billDate, string utcNow, string city, string category, string expected)
        {
            // The extra rates 1.75 and 20 show up only in the French default, so only some
            // branches use them. Cities given in mixed case such as AJACCIO, funchal and tenerife
            // still match, while categories do not, and an unknown country gives null rather than
            // an empty list.
            var rates = new KnownVatProvider().GetKnownVATRates(country, Dec.Date(billDate), Dec.Date(utcNow), city, category, new[] { 1.75m, 20m });
            Assert.Equal(Dec.A(expected), rates);
        }

        [Theory]
        [InlineData("2020-07-01T00:00:00", "DE", true)]  // start inclusive
        [InlineData("2020-12-31T23:59:59", "de", true)]  // code upper-cased
        [InlineData("2021-01-01T00:00:00", "DE", false)] // end exclusive
        [InlineData(null, "DE", false)]
        [InlineData("2020-08-01T00:00:00", " ", false)]
        [InlineData("2020-08-01T00:00:00", "FR", false)]
        public void IsCovidException(string date, string country, bool expected)
        {
            // Only a non-null date inside the window together with the matching country returns
            // true.
            Assert.Equal(expected, VatConstants.CovidExceptionDates.IsCovidException(Dec.Date(date), country));
        }

        [Fact]
        public void DecimalComparerForVat_AppliesItsTolerances()
        {
            var c = new DecimalComparerForVat();

            // Plain equality tolerates a difference of 0.02 but not 0.021, and the HT and TVA
            // match tolerates 0.1 but not 0.11. The low tolerance lies between 1e-16, which is
            // accepted, and 1e-15, which is rejected.
            Assert.True(c.Equals(1.00m, 1.02m));
            Assert.False(c.Equals(1.00m, 1.021m));
            Assert.True(c.IsMatchHTAndTVA(1.0m, 1.1m));
            Assert.False(c.IsMatchHTAndTVA(1.0m, 1.11m));
            Assert.True(c.EqualsWithinLowTolerance(1m, 1.0000000000000001m));
            Assert.False(c.EqualsWithinLowTolerance(1m, 1.000000000000001m));
        }

        [Fact]
        public void DecimalComparerForVat_SortsCloseValuesEqualAndBucketsThemTogether()
        {
            var c = new DecimalComparerForVat();

            // Compare returns 0 inside the equality tolerance and orders values otherwise.
            Assert.Equal(0, c.Compare(1.00m, 1.02m));
            Assert.True(c.Compare(1.00m, 1.03m) < 0);
            Assert.True(c.Compare(1.03m, 1.00m) > 0);
            // 1.00 and 1.01 fall within tolerance and share one entry while 1.05 stays separate,
            // so close values must also hash alike.
            Assert.Equal(2, new HashSet<decimal>(new[] { 1.00m, 1.01m, 1.05m }, c).Count);
        }
    }
}
