namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Payment instrument management request of the public API.
/// </summary>
public interface IManagePaymentInstrumentInput
{
}
