namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the Partner.svc service.
	/// </summary>
	public interface IBrateraPartnerClient : InternalBrateraBaseClient
	{
	}
}
