/*
 * Contract for an object carrying a VAT string, a nullable average rate and a nullable value.
 */
namespace Bratera.Common.Taxes
{
  public interface IWithVAT
  {
    string VATStr { get; set; }
    decimal? VATAvgRate { get; set; }
    decimal? Value { get; set; }
  }
}
