namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the BankingReseller.svc service.
	/// </summary>
	public interface IBrateraBankingResellerClient : InternalBrateraBaseClient
	{
	}
}
