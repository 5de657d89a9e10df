namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the payment endpoints.
	/// </summary>
	public interface IBrateraPaymentApiClient : InternalBrateraBaseClient
	{
	}
}
