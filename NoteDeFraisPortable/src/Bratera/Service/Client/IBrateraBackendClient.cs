namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the Backend.svc service.
	/// </summary>
	public interface IBrateraBackendClient : InternalBrateraBaseClient
	{
	}
}
