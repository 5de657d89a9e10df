/*
 * Holds a receipt's VAT breakdown as index-aligned Rates and Values arrays (Rates[i] pairs with
 * Values[i]), plus optional VatFreeAmount, Tips and TaxableAmounts, serialized through
 * DataContract and Json attributes. CreateVatFromVatLines turns each dictionary of rate-to-value
 * candidates into a VAT, filling a missing value or rate from the invoice total. It returns the
 * first candidate that IsCompatibleWithTTCValue accepts against that total. Static helpers derive
 * a VAT amount from a tax-inclusive total and a taxable amount from a VAT amount.
 * RemoveZeroVatRateWithZeroValue strips empty zero-rate rows, and GetAvgRate condenses the
 * breakdown into one rate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Serialization;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    [DebuggerDisplay("Values={Values};Rates={Rates};")]
    public class VAT : IVAT
    {
        [JsonConstructor]
        public VAT() { }

        /// <summary>
        /// The arrays are stored by reference, so later changes the caller makes to them show
        /// through this instance.
        /// </summary>
        public VAT(decimal[] values, decimal[] rates, decimal?[] taxableAmounts = null)
        {
            Rates = rates;
            Values = values;
            TaxableAmounts = taxableAmounts;
        }

        /// <summary>
        /// TaxableAmounts is not taken from the source and stays null.
        /// </summary>
        public VAT(Bratera.Common.Taxes.IVAT vat)
        {
            Rates = vat.Rates;
            Values = vat.Values;
            VatFreeAmount = vat.VatFreeAmount;
            Tips = vat.Tips;
        }

        public VAT(decimal[] values, decimal[] rates, decimal? vatFreeAmount, decimal? tips)
        {
            Rates = rates;
            Values = values;
            VatFreeAmount = vatFreeAmount;
            Tips = tips;
        }

        public VAT(decimal[] values, decimal[] rates, decimal? vatFreeAmount, decimal? tips, decimal?[] taxableAmounts)
            : this(values, rates, vatFreeAmount, tips)
        {
            TaxableAmounts = taxableAmounts;
        }

        public VAT(decimal value1, decimal rate1)
        {
            Rates = new decimal[] { rate1 };
            Values = new decimal[] { value1 };
        }

        public VAT(decimal value1, decimal rate1, decimal? vatFreeAmount, decimal? tips)
        {
            Rates = new decimal[] { rate1 };
            Values = new decimal[] { value1 };
            VatFreeAmount = vatFreeAmount;
            Tips = tips;
        }

        public VAT(decimal value1, decimal rate1, decimal value2, decimal rate2)
        {
            Rates = new decimal[] { rate1, rate2 };
            Values = new decimal[] { value1, value2 };
        }

        public VAT(decimal value1, decimal rate1, decimal value2, decimal rate2, decimal value3, decimal rate3)
        {
            Rates = new decimal[] { rate1, rate2, rate3 };
            Values = new decimal[] { value1, value2, value3 };
        }

        /// <summary>
        /// Parameters arrive rate-first but are forwarded value-first. A null becomes 0, so three
        /// rows always exist and unused ones are rate 0 and value 0, which
        /// RemoveZeroVatRateWithZeroValue can later drop.
        /// </summary>
        public VAT(decimal? tva1Rate, decimal? tva1Value,
            decimal? tva2Rate, decimal? tva2Value, decimal? tva3Rate, decimal? tva3Value)
            : this(tva1Value ?? 0, tva1Rate ?? 0,
                tva2Value ?? 0, tva2Rate ?? 0,
                tva3Value ?? 0, tva3Rate ?? 0)
        {
        }

        /// <summary>
        /// Removes rows where the first zero rate sits at the same index as the first zero value,
        /// repeating while more than one row remains. Example: Rates [20,0,0] and Values [5,0,0]
        /// become [20] and [5]. Rates [0] and Values [0] stay because a single row is kept. When
        /// nothing qualifies, the same instance is returned; null input gives null.
        /// </summary>
        public static VAT RemoveZeroVatRateWithZeroValue(VAT invoiceAllVATs)
        {
            if (invoiceAllVATs != null)
            {
                var rates = invoiceAllVATs?.Rates?.ToList();
                var values = invoiceAllVATs?.Values?.ToList();
                var taxableAmounts = invoiceAllVATs?.TaxableAmounts?.ToList();
                int? indexOfZeroRate = rates?.IndexOf(0);
                // A null index compares false with > -1, so missing Rates means no removal.
                var areZeroRates = indexOfZeroRate > -1 && (indexOfZeroRate == values?.IndexOf(0));

                if (areZeroRates && rates.Count > 1 && indexOfZeroRate != null)
                {
                    while (areZeroRates && rates.Count > 1)
                    {
                        if (indexOfZeroRate == -1)
                        {
                            break;
                        }

                        // The same index is removed from all three lists to keep them aligned.
                        rates.RemoveAt((int)indexOfZeroRate);
                        values?.RemoveAt((int)indexOfZeroRate);
                        taxableAmounts?.RemoveAt((int)indexOfZeroRate);
                        indexOfZeroRate = rates.IndexOf(0);
                        areZeroRates = indexOfZeroRate > -1 && (indexOfZeroRate == values?.IndexOf(0));
                    }

                    var ratesArray = rates?.ToArray();
                    var valueArray = values?.ToArray();
                    var rateArrayFinal = ratesArray;
                    var valueArrayFinal = valueArray;
                    var taxableamountsArray = taxableAmounts?.ToArray();
                    // A new instance is built, carrying over VatFreeAmount and Tips unchanged.
                    var vatFinal = new VAT(valueArrayFinal, rateArrayFinal, invoiceAllVATs.VatFreeAmount, invoiceAllVATs.Tips, taxableamountsArray);

                    return vatFinal;
                }
                else
                {
                    return invoiceAllVATs;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks whether the rows add up to the tax-inclusive total. It sums each row's base
        /// (Values[i]*100/Rates[i]) and its VAT, then compares the total with that sum after
        /// scaling both by the precision. Each row allows 150/rate scaled units. Example: total
        /// 120, rate 20, VAT 20 gives base 100 and sum 120, so the result is true. With 2 digits
        /// the allowance is 7.5 hundredths, that is 0.075. The result is null when the total
        /// exceeds the sum and there is no zero-rate row.
        /// </summary>
        public bool? IsCompatibleWithTTCValue(decimal value, string currency, string invoiceCountry,
            bool strictPrecisionForOcr = false,
            Dictionary<decimal, decimal> equivalenceSurchargeForES = null, bool hasNo0RateRow = true, bool isForOCR = false)
        {
            try
            {
                decimal calcHT = 0;
                decimal calcHT2 = 0;
                decimal toleranceHT = 0;
                // Number of decimals the currency uses, which sets the scale of comparison.
                var decimals = CurrencyHelpers.GetCurrencyDigitsCount(currency);

                // si je suis en OCR, je veux tjs 2 chiffres signi !!!
                int min = isForOCR ? 2 : Math.Min(decimals, 2);
                // Per-row allowance becomes tolerance*50/rate, so lower rates get a wider
                // allowance.
                var tolerance = 3.0m;
                // The scale is 10^digits under strict OCR precision. Otherwise it is
                // 10^min(digits,2), or 100 when isForOCR. A currency with 0 digits and no OCR
                // gives scale 1, so the allowance counts in whole units.
                decimal precision = strictPrecisionForOcr ? ((decimal)Math.Pow(10, decimals)) : ((decimal)Math.Pow(10, min));
                // Accumulates the surcharge amount: each row's base times its surcharge percentage
                // divided by 100.
                decimal emeaning = 0;

                // valeur incohérente du VAT, safe mode du calcul de TVa (qui devrait etre revu)
                if (Rates.Length == 1 && Values.Length == 1 && !ValidateFirstVatFields(value))
                    return false;

                // Every VAT value must share the total's sign. A zero value counts as
                // non-negative, so a negative total with a zero-value row fails.
                for (var i = 0; i < Math.Min(Values.Length, Rates.Length); i++)
                {
                    if (((value < 0) != (Values[i] < 0)))
                        return false;
                }

                // pour le CA on calcule en trois temps ! sinon décalage ptdr
                var calculHtCaNoMens = "CA".Equals(invoiceCountry, StringComparison.OrdinalIgnoreCase);
                for (var i = 0; i < Rates.Length; i++)
                {
                    // A zero-rate row must carry zero VAT; it also marks that an untaxed row
                    // exists.
                    if (Rates[i] == 0)
                    {
                        if ((Values[i] != 0))
                            return false;

                        hasNo0RateRow = false;
                    }
                    else
                    {
                        // n'a pas compliqué le code pour que ca passe pour le CA car les normes ne sont certainement pas encore fixé
                        // je laisse pour l'instant le calcul comme avant puis verrait à l'avenir !
                        if (calculHtCaNoMens)
                        {
                            // For "CA" the base is overwritten rather than summed, so only the
                            // last non-zero-rate row's base counts.
                            calcHT = Values[i] * 100.0m / Rates[i];
                        }
                        else
                        {
                            calcHT += Values[i] * 100.0m / Rates[i];
                        }
    
                        calcHT2 += Values[i];

                        if (equivalenceSurchargeForES != null)
                        {
                            var surchargeValue = 0m;
                            // The surcharge lookup needs an exact rate key; rows whose rate is not
                            // found add nothing.
                            if (equivalenceSurchargeForES.TryGetValue(Rates[i], out surchargeValue))
                                emeaning += Values[i] * surchargeValue / Rates[i];
                        }

                        toleranceHT += tolerance * 50.0m / Rates[i];
                    }
                }

                // The sign is dropped once the sign check above has passed.
                value = Math.Abs(value);
               

                if (VatFreeAmount != null )
                {
                    // The vat-free part is removed from the total by absolute value before
                    // matching; tips are not handled here.
                    value -= Math.Abs((decimal)VatFreeAmount);
                }

                calcHT = Math.Abs(calcHT);
                calcHT2 = Math.Abs(calcHT2);
                // A second candidate sum adds the surcharge to the VAT, and either candidate may
                // match.
                var calcHT2Ht = Math.Abs(calcHT2 + emeaning);
                var delta = value - (calcHT + calcHT2);
                var deltaRounded = precision * value - precision * (calcHT + calcHT2);
                var deltaCAMensalgo = precision * value - precision * (calcHT + calcHT2Ht);

                if (Math.Abs(deltaRounded) <= toleranceHT ||
                    Math.Abs(deltaCAMensalgo) <= toleranceHT)
                {
                    return true;
                }

                // A computed sum above the total cannot be absorbed by anything, so the match
                // fails.
                if (delta < 0)
                {
                    return false;
                }

                // A remaining positive gap could be an untaxed part. It is accepted when a
                // zero-rate row exists; otherwise the result is null, which CreateVatFromVatLines
                // treats as a non-match.
                return hasNo0RateRow ? (bool?)null : true;
            }
            catch (OverflowException)
            {
                // Scaling very large amounts by the precision can overflow decimal, and that is
                // reported as incompatible.
                return false;
            }
        }

        /// <summary>
        /// Sanity check for a single row: the rate must be at most 100 and the VAT at most half the
        /// total. Example: total 100 with VAT 60 fails.
        /// </summary>
        public bool ValidateFirstVatFields(decimal value)
        {
            return
                Rates != null &&
                Rates[0] <= 100 &&
                (Math.Abs(value) / 2) >= Math.Abs(Values[0]);
        }

        /// <summary>
        /// A single rate is returned as is. Otherwise the rate is the VAT sum over the base (total
        /// minus VAT), rounded to one decimal. Example: total 130 with VAT 10+20 gives 30*100/100 =
        /// 30.0. When VAT is not below the total, it returns 0 instead of dividing by zero or a
        /// negative base.
        /// </summary>
        public decimal GetAvgRate(decimal value)
        {
            if (Rates != null && Rates.Length == 1)
            {
                return Rates[0];
            }

            var vatComputed = GetComputedTVA();
            if (Math.Abs(value) <= Math.Abs(vatComputed))
            {
                return 0;
            }

            return Math.Round((100.0m * Math.Abs(vatComputed)) / (Math.Abs(value) - Math.Abs(vatComputed)), 1);
        }

        public decimal GetComputedTVA()
        {
            return Values == null ? 0 : Values.Sum();
        }

        /// <summary>
        /// Extracts VAT from a tax-inclusive amount as ttc - ttc*100/(100+rate). It rounds to the
        /// currency's digits with midpoints away from zero. Example: 120 at rate 20 gives 120 - 100
        /// = 20. The vat-free amount is subtracted first.
        /// </summary>
        public static decimal GetVatValueFromRateAndCurrency(decimal rate, decimal? value, string invoiceCurrency, decimal? vatFreeAmountValue)
        {
            if (value == null)
                return 0M;

            vatFreeAmountValue = vatFreeAmountValue ?? 0;

            var ttc = ((decimal)value) - (decimal)vatFreeAmountValue;
            var vatValue = Math.Round(ttc - (100.0m * ttc) / (100.0m + rate), CurrencyHelpers.GetCurrencyDigitsCount(invoiceCurrency), MidpointRounding.AwayFromZero);

            return vatValue;
        }

        public static decimal GetTaxableAmountFromRateAndVatValue(decimal rate, decimal vatValue, string currency, decimal? defaultValue)
        {
            // Example: VAT 20 at rate 20 gives 100. A rate of zero or below falls back to
            // defaultValue, or 0. decimal.Round rounds midpoints to even here, unlike the
            // away-from-zero rounding above.
            var htValue = (rate > 0) ? (vatValue * 100.0m / rate) : (defaultValue ?? 0);

            return decimal.Round(htValue, CurrencyHelpers.GetCurrencyDigitsCount(currency));
        }

        /// <summary>
        /// Snaps each rate not in vatRates to the closest listed rate; on a tie the later list
        /// entry wins. Example: list [5.5,10,20] turns 19.6 into 20. vatRates must be non-empty
        /// whenever a rate is missing from it, since Aggregate throws on an empty sequence.
        /// </summary>
        private void AggregateVatWithNormalRates(List<decimal> vatRates)
        {
            for (var i = 0; i < Rates.Length; i++)
            {
                if (!vatRates.Contains(Rates[i]))
                    Rates[i] = vatRates.Aggregate((x, y) => Math.Abs(x - Rates[i]) < Math.Abs(y - Rates[i]) ? x : y);
            }
        }


        [JsonConverter(typeof(NullableDecimalArrayJsonConverter))]
        [DataMember]
        public decimal[] Rates { get; set; }

        [JsonConverter(typeof(NullableDecimalArrayJsonConverter))]
        [DataMember]
        public decimal[] Values { get; set; }

        [DataMember]
        public decimal? VatFreeAmount { get; set; }

        [DataMember]
        public decimal? Tips { get; set; }

        [DataMember]
        public decimal?[] TaxableAmounts { get; set; }

        /// <summary>
        /// Rates and Values must match exactly, position by position; decimal equality ignores
        /// trailing zeros, so 1.0 equals 1.00. VatFreeAmount, Tips and TaxableAmounts are not
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var pm = obj as VAT;
            if (pm == null)
                return false;

            // Comparison des Rates
            if (Rates.Length != pm.Rates.Length)
                return false;

            if (Values.Length != pm.Values.Length)
                return false;

            for (var i = 0; i < Rates.Length; i++)
                if (Rates[i] != pm.Rates[i])
                    return false;

            var decimalComparer = new DecimalComparerForVat();
            for (var i = 0; i < Values.Length; i++)
                if (!decimal.Equals(Values[i], pm.Values[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// XOR over the rates matches the exact rate equality above. Order does not affect the
        /// result, and duplicate rates cancel, so [20,20] hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hCode = 0;
            foreach (var rate in this.Rates)
                hCode = hCode ^ rate.GetHashCode();

            return hCode;
        }

        /// <summary>
        /// Returns row indices ordered by rate, highest first. Example: Rates [5.5,20,10] gives
        /// [1,2,0]. The order among equal rates is not fixed.
        /// </summary>
        public int[] SortRateDescending()
        {
            var order = Enumerable.Range(0, Rates.Length).ToArray();
            Array.Sort<int>(order, (a, b) => Rates[b].CompareTo(Rates[a])); // sort descending
            return order;
        }

        /// <summary>
        /// Tries each candidate line in turn and returns the first VAT compatible with the total.
        /// Only a rate derives the value from the total; only a value derives the rate and snaps it
        /// to vatRates; equal counts pair rates with values. Returns null when no candidate fits.
        /// </summary>
        public static VAT CreateVatFromVatLines(List<Dictionary<decimal, decimal?>> vatFromLines, List<decimal> vatRates, decimal invoiceValue, string invoiceCurrency, string invoiceCountry, decimal? discount, bool hasNo0RateRow = true, decimal? tipValue = null, bool isForOCR = false)
        {
            if (tipValue != null)
            {
                // The tip is taken out of the total before any derivation or check.
                invoiceValue -= Math.Abs((decimal)tipValue);
            }

            foreach (var dicVat in vatFromLines)
            {
                var possibleRates = dicVat.Keys.Where(v => v > 0).ToList();
                var possibleVal = dicVat.Values.Where(v => v != null).Select(v => v.Value).ToList();

                VAT vats = null;
                // Example: only rate 20 with total 120 gives VAT 20.
                if (possibleRates.Count == 1 && possibleVal.Count == 0)
                    vats = new VAT(GetVatValueFromRateAndCurrency(possibleRates[0], invoiceValue, invoiceCurrency, null), possibleRates[0]);
                else if (possibleRates.Count == 0 && possibleVal.Count == 1 && invoiceValue > possibleVal[0])
                {
                    // Example: VAT 20 with total 120 gives 20*100/100 = 20.00 before snapping; the
                    // guard above keeps the divisor positive.
                    vats = new VAT(possibleVal[0], Math.Round(possibleVal[0] * 100 / (invoiceValue - possibleVal[0]), 2, MidpointRounding.AwayFromZero));
                    vats.AggregateVatWithNormalRates(vatRates);
                }
                else if (possibleRates.Count == possibleVal.Count)
                {
                    var vatTemp = new VAT(possibleVal.ToArray(), possibleRates.ToArray());
                    var order = vatTemp.SortRateDescending();

                    vats = new VAT(possibleVal.ToArray(),
                        possibleRates.ToArray());

                    // Reading the descending order backwards rewrites rows in ascending rate
                    // order. Example: rates [20,5.5,10] become [5.5,10,20].
                    for (int i = 0; i < order.Length; i++)
                    {
                        vats.Rates[i] = vatTemp.Rates[order[order.Length - i - 1]];
                        vats.Values[i] = vatTemp.Values[order[order.Length - i - 1]];
                    }
                }

                if (vats != null)
                {
                    var isCompatible = vats.IsCompatibleWithTTCValue(invoiceValue, invoiceCurrency, invoiceCountry, false, null, hasNo0RateRow, isForOCR);

                    // Only true counts; a null result moves on to the discount retry.
                    if (isCompatible == true)
                        return vats;

                    if (discount != null)
                    {
                        // Retries with the discount added back to the total.
                        if (vats.IsCompatibleWithTTCValue(invoiceValue + (decimal)discount, invoiceCurrency, invoiceCountry, false, null, hasNo0RateRow, isForOCR) == true)
                            return vats;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// False for null, empty or all-zero rates.
        /// </summary>
        public bool HasVat()
        {
            return (Rates != null
                    && Rates.Length != 0
                    && !Rates.All(r => r == 0));
        }

        public override string ToString()
        {
            return this.ToSerializedString();
        }

        public decimal? GetRate(uint rateIndex)
        {
            // Returns null for an index out of range or a rate of zero or below.
            return this.Rates.IsNullOrEmpty() || rateIndex >= this.Rates.Length || this.Rates[rateIndex] <= 0
                                   ? (decimal?)null
                                   : this.Rates[rateIndex];
        }

        public decimal? GetVatValue(uint vatValueIndex)
        {
            // Negative values also give null, including those SetVAT made negative for a negative
            // expense.
            return this.Values.IsNullOrEmpty() || vatValueIndex >= this.Values.Length || this.Values[vatValueIndex] <= 0
                                   ? (decimal?)null
                                   : this.Values[vatValueIndex];
        }

        public decimal? GetTaxableAmount(uint taxableAmountIndex)
        {
            // Same rule as the other getters: a missing, zero or negative amount gives null.
            return this.TaxableAmounts.IsNullOrEmpty() || taxableAmountIndex >= this.TaxableAmounts.Length || this.TaxableAmounts[taxableAmountIndex] <= 0
                                   ? (decimal?)null
                                   : this.TaxableAmounts[taxableAmountIndex];
        }
    }

}
