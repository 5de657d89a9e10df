namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the mobile/ endpoints.
	/// </summary>
	public interface IBrateraMobileApiClient : InternalBrateraBaseClient
	{
	}
}
