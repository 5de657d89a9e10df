/*
 * Groups the money fields of an item: amounts in several currencies, the amount to reimburse, a
 * default rate, a currency code, the invoice date with its UTC offset, and a reimbursement flag.
 * All of them are nullable, so an unset value differs from zero.
 */
using NoteDeFraisPortable.Model;
using System;
using Bratera.Service;

namespace NoteDeFraisPortable.Model
{
    public interface IWithCurrency
    {
        Decimal? Value { get; set; }
        Decimal? ValueInCurrency { get; set; }
        Decimal? ValueInLocalCurrency { get; set; }
        Decimal? ValueToReimburse { get; set; }
        Decimal? DefaultRate { get; set; }
        String Currency { get; set; }
        DateTime? DateInvoice { get; set; }
        Double? DateUtcOffset { get; set; }
        Boolean? ToReimburse { get; set; }
    }
}
