namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the public Api.svc service.
	/// </summary>
	public interface IBrateraApiClient : InternalBrateraBaseClient
	{
	}
}
