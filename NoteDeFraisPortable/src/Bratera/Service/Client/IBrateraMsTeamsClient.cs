namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the Microsoft Teams endpoints.
	/// </summary>
	public interface IBrateraMsTeamsClient : InternalBrateraBaseClient
	{
	}
}
