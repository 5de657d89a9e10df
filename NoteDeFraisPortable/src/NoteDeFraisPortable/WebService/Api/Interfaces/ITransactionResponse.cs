namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Card transaction as exposed by the public API.
/// </summary>
public interface ITransactionResponse
{
}
