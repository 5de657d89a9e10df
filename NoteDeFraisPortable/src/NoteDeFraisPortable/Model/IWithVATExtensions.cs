using System;
using System.Linq;
using Bratera.Common.Taxes;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Stores a receipt's VAT breakdown on an expense record as a serialized string plus a derived
    /// average rate, and reads it back.
    /// </summary>
    public static class IWithVATExtensions
    {
        public static void SetVAT(this IWithVAT withVat, VAT vat)
        {
            // A breakdown is kept only if it has matching rate and value arrays, a tax-free amount
            // or tips; anything else clears both stored fields.
            if ((vat != null)
                    && ((vat.Values != null && vat.Rates != null && vat.Values.Length == vat.Rates.Length)
                        || vat.VatFreeAmount != null
                        || vat.Tips != null))
            {
                // A negative record value marks a refund, so every stored amount is forced
                // negative whatever sign the caller passed; positive records keep amounts as
                // given.
                if (withVat.Value < 0)
                {
                    // On transforme toutes les valeurs de TVA en valeurs négatives
                    if (vat.Values != null)
                        vat.Values = vat.Values.Select(v => -1 * Math.Abs(v)).ToArray();

                    if (vat.VatFreeAmount != null)
                        vat.VatFreeAmount = -1 * Math.Abs(vat.VatFreeAmount.Value);

                    if (vat.Tips != null)
                        vat.Tips = -1 * Math.Abs(vat.Tips.Value);
                }

                withVat.VATStr = vat.ToSerializedString();
                // The average rate needs both a record value and rates; with a single rate it is
                // that rate as is.
                withVat.VATAvgRate = withVat.Value.HasValue && vat.Rates != null
                                   ? vat.GetAvgRate(withVat.Value.Value)
                                   : (decimal?)null;
            }
            else
            {
                withVat.VATStr = null;
                withVat.VATAvgRate = null;
            }
        }

        /// <summary>
        /// Transform vat Rate and Value into a VAT obj to be serialize in VATStr in FraisXX
        /// </summary>
        /// <param name="withVat">The FraisXX we want to update</param>
        /// <param name="rate">rate of vat</param>
        /// <param name="value">value of a vat</param>
        public static void SetVAT(this IWithVAT withVat, decimal rate, decimal value)
        {
            var vat = new VAT { Rates = new decimal[] { rate }, Values = new decimal[] { value } };

            withVat.SetVAT(vat);
        }

        /// <summary>
        /// Transform vat Rate and Value into a VAT obj to be serialize in VATStr in FraisXX
        /// </summary>
        /// <param name="withVat">The FraisXX we want to update</param>
        /// <param name="rate1">rate of vat</param>
        /// <param name="value1">value of a vat</param>
        /// <param name="rate2">rate of vat</param>
        /// <param name="value2">value of a vat</param>
        public static void SetVAT(this IWithVAT withVat, decimal rate1, decimal value1, decimal rate2, decimal value2)
        {
            var vat = new VAT { Rates = new decimal[] { rate1, rate2 }, Values = new decimal[] { value1, value2 } };

            withVat.SetVAT(vat);
        }

        /// <summary>
        /// Transform vat Rate and Value into a VAT obj to be serialize in VATStr in FraisXX
        /// </summary>
        /// <param name="withVat">The FraisXX we want to update</param>
        /// <param name="rate1">rate of vat</param>
        /// <param name="value1">value of a vat</param>
        /// <param name="rate2">rate of vat</param>
        /// <param name="value2">value of a vat</param>
        /// <param name="rate3">rate of vat</param>
        /// <param name="value3">value of a vat</param>
        public static void SetVAT(this IWithVAT withVat, decimal rate1, decimal value1, decimal rate2, decimal value2, decimal rate3, decimal value3)
        {
            var vat = new VAT
            {
                Rates = new decimal[] { rate1, rate2, rate3 },
                Values = new decimal[] { value1, value2, value3 }
            };

            withVat.SetVAT(vat);
        }

        /// <summary>
        /// Retrieve VAT obj from VATStr in FraisXX
        /// </summary>
        /// <param name="withVat"></param>
        /// <returns></returns>
        public static VAT GetVAT(this IWithVAT withVat)
        {
            // Zero-rate rows with zero value are stripped on read, so the returned breakdown may
            // have fewer rows than were stored.
            return VAT.RemoveZeroVatRateWithZeroValue(withVat.VATStr.FromSerializedString<VAT>());
        }

        public static decimal GetVatFreeAmount(this IWithVAT withVat)
        {
            var vat = withVat.VATStr.FromSerializedString<VAT>();

            // Missing string or missing tax-free amount both read as 0.
            return vat?.VatFreeAmount ?? 0m;
        }
    }
}
