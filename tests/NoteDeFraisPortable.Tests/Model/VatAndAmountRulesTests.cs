/*
 * Checks the rules behind expense amounts: the share of VAT that can be claimed for an invoice,
 * the claim rate of each VAT rate, the units of a lodging expense, the budget and currency of a
 * spending rule, and how transaction amounts are formatted. The VAT tests pass a JSON object of
 * claim rates by year and a fallback claim rate, and walk down the chain from the invoice year to
 * the full rate. The rule tests wrap a Rule in ExtendedRule together with an expense currency to
 * see which budget applies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.DB;
using Xunit;

namespace NoteDeFraisPortable.Tests.Model
{
    public class VatAndAmountRulesTests
    {
        /// <summary>
        /// Claim percentages keyed by year; 2023 is the latest entry.
        /// </summary>
        private const string RatesByYear = "{\"2022\":50,\"2023\":60}";

        [Fact]
        public void Job_VatClaimRateIsTheRateOfTheInvoiceYear()
        {
            // The invoice is dated 2023, so that year's 60 wins over the claim rate of 80.
            Assert.Equal(60m, CategoriesHelper.GetVatClaimRate("FR", "FR", 80m, RatesByYear, new DateTime(2023, 5, 1), false));
        }

        [Fact]
        public void VatClaimRateFallsBackToTheLatestYearThenTheClaimRateThenTheFullRate()
        {
            // 2021 has no entry and gets 60 from 2023, the latest year, not a year before the
            // invoice.
            Assert.Equal(60m, CategoriesHelper.GetVatClaimRate("FR", "FR", 80m, RatesByYear, new DateTime(2021, 5, 1), false));
            // A year stored without a rate is dropped, so the latest year left wins.
            Assert.Equal(50m, CategoriesHelper.GetVatClaimRate("FR", "FR", 80m, "{\"2023\":null,\"2022\":50}", new DateTime(2023, 5, 1), false));
            // Without yearly rates the claim rate of 80 applies; with no claim rate either, all of
            // the VAT (100) is claimable.
            Assert.Equal(80m, CategoriesHelper.GetVatClaimRate("FR", "FR", 80m, null, new DateTime(2023, 5, 1), false));
            Assert.Equal(100m, CategoriesHelper.GetVatClaimRate("FR", "FR", null, null, new DateTime(2023, 5, 1), false));
        }

        [Theory]
        [InlineData("DE", false, false, 0)]   // foreign merchant: no VAT to claim
        [InlineData("DE", true, false, 80)]   // ... unless it is a purchase
        [InlineData("DE", false, true, 80)]   // ... or recoverable VAT
        [InlineData("GP", false, false, 80)]  // overseas departments count as France
        [InlineData("MC", false, false, 80)]  // France and Monaco share their VAT
        [InlineData(null, false, false, 0)]   // no merchant country
        public void VatIsClaimedOnlyForTheAccountingCountryUnlessPurchasedOrRecoverable(string merchantCountry, bool isPurchase, bool isRecoverable, int expected)
        {
            // The accounting country is FR in every row and no invoice date is given, so the
            // result is either the claim rate of 80 or nothing.
            Assert.Equal(expected, CategoriesHelper.GetVatClaimRate("FR", merchantCountry, 80m, null, null, isPurchase, isRecoverable));
        }

        [Fact]
        public void ClaimRateOfAVatRateComesFromItsAccountElseTheCategoryRate()
        {
            // Only the 20 percent account has a claim rate of its own (50); the 10 percent account
            // and a rate with no account, 5.5, fall back to the category's 100.
            var accounts = new List<VatAccount> { new VatAccount("445661", 20m, 50m), new VatAccount("445662", 10m) };

            // The account's rate is formatted in the culture passed, giving 50,00 in French, while
            // the category's text comes back unchanged.
            Assert.Equal("50,00", CategoriesHelper.GetClaimRatePerRate(accounts, "100", 20m, new CultureInfo("fr-FR")));
            Assert.Equal("100", CategoriesHelper.GetClaimRatePerRate(accounts, "100", 10m, CultureInfo.InvariantCulture));
            Assert.Equal("100", CategoriesHelper.GetClaimRatePerRate(accounts, "100", 5.5m, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void Job_FullUnitsCountEachGuestOfALodgingExpense()
        {
            var hotel = new Category { PrimitiveCategories = "hotel" };

            // 2 units for each of the 3 guests plus the expense owner: 2 × (3 + 1) = 8.
            Assert.Equal(8m, InvoicesHelpersExtenstions.GetFullUnits(hotel, 2m, 3));
        }

        [Fact]
        public void FullUnitsIgnoreGuestsWithoutUnitsAndAreNeverBelowOne()
        {
            var hotel = new Category { PrimitiveCategories = "hotel" };

            // Without a category the guests are ignored; without units each person counts for 1,
            // giving 3 + 1 = 4; zero units are raised to 1; and 2.500 prints as 2.5.
            Assert.Equal(2m, InvoicesHelpersExtenstions.GetFullUnits(null, 2m, 3));
            Assert.Equal(4m, InvoicesHelpersExtenstions.GetFullUnits(hotel, null, 3));
            Assert.Equal(1m, InvoicesHelpersExtenstions.GetFullUnits(hotel, 0m, 3));
            Assert.Equal("2.5", InvoicesHelpersExtenstions.GetFullUnits(null, 2.500m, 0).ToString(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void Job_RuleBudgetIsTheOneOfTheExpenseCurrency()
        {
            // The per-currency budget comes before Budget, and the currency usd is matched and
            // reported upper-cased.
            var rule = new Rule { Budget = 50m, CurrenciesWithBudgetStr = "{\"EUR\":100,\"USD\":120}" };

            var extendedRule = new ExtendedRule(rule, null, "usd");

            Assert.Equal(120m, extendedRule.RuleBudget);
            Assert.Equal("USD", extendedRule.RuleCurrency);
        }

        [Fact]
        public void RuleBudgetFallsBackToTheBaseBudgetAndDistanceRulesKeepTheirUnit()
        {
            // GBP has no entry, so the base budget of 50 applies, in GBP.
            var amountRule = new ExtendedRule(new Rule { Budget = 50m, CurrenciesWithBudgetStr = "{\"EUR\":100}" }, null, "GBP");
            // A Km rule takes its Km entry of 30 and reports Km as its currency, whatever the
            // expense's currency is.
            var distanceRule = new ExtendedRule(new Rule { Budget = 10m, Unit = RuleUnitEnum.Km, CurrenciesWithBudgetStr = "{\"Km\":30}" }, null, "EUR");
            var companyRule = new ExtendedRule(new Rule { Budget = 50m }, null, "EUR");

            Assert.Equal(50m, amountRule.RuleBudget);
            Assert.Equal("GBP", amountRule.RuleCurrency);
            Assert.Equal(30m, distanceRule.RuleBudget);
            Assert.Equal("Km", distanceRule.RuleCurrency);
            // A rule without budgets per currency applies to the whole company.
            Assert.True(companyRule.ForAllCompany);
        }

        [Fact]
        public void TransactionAmountsAreShownInTheUserLanguage()
        {
            // With a French context both amounts use a comma and two decimals, followed by the
            // user's currency.
            var transaction = new ExtendedTransaction(new TransactionInDb { ValueInCurrency = 12.5m, ValueInLocalCurrency = 12.5m }, null, null,
                new UserAndLogin { Currency = "EUR" }, new PaymentInstrument(), null, new LocContext("fr"));

            Assert.Equal("12,50 EUR", transaction.ValueInCurrencyWithCurrencyStr);
            Assert.Equal("12,50 EUR", transaction.ValueInLocalCurrencyWithCurrencyStr);
        }

        [Fact]
        public void ValueFormatFlagsDoNotOverlap()
        {
            // The flags share no bits: Centimes does not include Sign, and Millieme does not
            // include Absolue.
            Assert.False(ValueFormat.Centimes.HasFlag(ValueFormat.Sign));
            Assert.False(ValueFormat.Millieme.HasFlag(ValueFormat.Absolue));
        }
    }
}
