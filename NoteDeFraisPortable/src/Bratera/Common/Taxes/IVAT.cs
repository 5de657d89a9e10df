/*
 * Contract exposing decimal arrays of rates and values, plus nullable VAT-free amount and tips.
 */
namespace Bratera.Common.Taxes
{
  public interface IVAT
  {
    decimal[] Rates { get; set; }
    decimal[] Values { get; set; }
    decimal? VatFreeAmount { get; set; }
    decimal? Tips { get; set; }
  }
}
