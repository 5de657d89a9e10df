namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the AppDirect.svc service.
	/// </summary>
	public interface IBrateraAppDirectClient : InternalBrateraBaseClient
	{
	}
}
