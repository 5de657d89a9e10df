namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Answer of a payment instrument management request of the public API.
/// </summary>
public interface IManagePaymentInstrumentResponse
{
}
