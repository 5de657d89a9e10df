namespace Bratera.Service.Client
{
	/// <summary>
	/// The app's client of the Bratera service (NoteFraisService.svc), on which the endpoint extension methods are written.
	/// </summary>
	public interface IBrateraBaseClient : InternalBrateraBaseClient
	{
	}
}
