/*
 * Exposes a category's settings as raw strings for field states, VAT rates and accounts, plus a
 * nullable parent id and typed extra data.
 */
using System;

namespace NoteDeFraisPortable.Model
{
    public interface ICategory
    {
        string PrimitiveCategories { get; set; }

        string FieldsStatesStr { get; set; }

        decimal? VatClaimRate { get; set; }

        string VatClaimRatesStr { get; set; }

        string VatAccountsByRateStr { get; set; }

        string SpecialFieldsStr { get; set; }

        Guid? ParentCategory_Id { get; set; }

        Bratera.Service.Common.CategoryExtraData GetExtraData();
    }
}
