namespace NoteDeFraisPortable.WebService.Api.Interfaces;

/// <summary>
/// Expense as exposed by the public API.
/// </summary>
public interface IInvoicePublicAPI
{
}
