namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Payment instrument as exposed by the public API.
/// </summary>
public interface IPaymentInstrumentPublicAPI
{
}
