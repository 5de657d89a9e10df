namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// VAT account of a category for one rate, as exposed by the public API.
/// </summary>
public interface IVatAccountPublicApi
{
}
