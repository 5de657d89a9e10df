/*
 * Category settings contract whose VAT claim rate and VAT account are looked up per VAT rate
 * through GetVatClaimRate and GetVatAccount. VatAccountsByRateStr is read-only here, and ExtraData
 * is a string read by key.
 */
namespace NoteDeFraisPortable.Model
{
    public interface ICategorySettings
    {
        [System.Obsolete("VatClaim can be by rate, this should be deprecated")]
        decimal? VatClaimRate { get; set; }
        string VatClaimRatesStr { get; set; }
        string CostAccount { get; set; }
        string VatAccount { get; set; }
        string VatAccountsByRateStr { get; }
        string FieldsStatesStr { get; set; }
        string ReimbursementRatesStr { get; set; }

        decimal GetVatClaimRate(decimal vatRate);
        string GetVatAccount(decimal vatRate);


        string ExtraData { get; set; }
        string GetExtraDataByKey(string key);

        string ExternalId { get; set; }
    }
}
