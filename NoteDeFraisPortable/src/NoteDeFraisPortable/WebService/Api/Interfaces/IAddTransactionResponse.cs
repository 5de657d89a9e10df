/*
 * A response holding the external id of an added transaction.
 */
namespace NoteDeFraisPortable.WebService.Api.Interfaces;

public interface IAddTransactionResponse
{
	string TransactionExternalId { get; set; }
}
