/*
 * Computed per-diem amounts in one currency: the getters round the stored values to that
 * currency's digit count, and TotalValue derives the payable amount from them.
 */
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.PerDiem
{
    public class PerDiemResult
    {
        /// <summary>
        /// The backing fields keep unrounded values; rounding happens only in the getters.
        /// </summary>
        private decimal perDiemValueWithoutReduction;
        private decimal deductedValue;
        private decimal lodgingFee;

        public string Currency { get; set; }
        public Dictionary<DeductedItems, decimal> ValueForRestaurantDetails { get; set; }
        public Dictionary<DeductedItems, decimal> ValueForRestaurantDetailsWithReduction { get; set; }

        public decimal PerDiemValueWithoutReduction
        {
            get => Math.Round(this.perDiemValueWithoutReduction, ViewModel.GetCurrencyDigitsCount(this.Currency));
            set => this.perDiemValueWithoutReduction = value;
        }
        public decimal DeductedValue
        {
            get => Math.Round(this.deductedValue, ViewModel.GetCurrencyDigitsCount(this.Currency));
            set => this.deductedValue = value;
        }
        public decimal LodgingFee
        {
            get => Math.Round(this.lodgingFee, ViewModel.GetCurrencyDigitsCount(this.Currency));
            set => this.lodgingFee = value;
        }
        /// <summary>
        /// Subtracts the raw, unrounded values, rounds the result, floors it at 0 and then adds the
        /// rounded lodging fee. Example with 2 digits: 30 - 40 floors to 0, and adding lodging
        /// 50.004, rounded to 50.00, gives a total of 50.00.
        /// </summary>
        public decimal TotalValue => Math.Max(0, Math.Round(perDiemValueWithoutReduction - deductedValue, ViewModel.GetCurrencyDigitsCount(this.Currency))) + this.LodgingFee;

        public PerDiemResult(string currency)
        {
            this.Currency = currency;
        }
    }
}
