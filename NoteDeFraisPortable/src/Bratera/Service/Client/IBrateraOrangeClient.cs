namespace Bratera.Service.Client
{
	/// <summary>
	/// Client of the Orange.svc service.
	/// </summary>
	public interface IBrateraOrangeClient : InternalBrateraBaseClient
	{
	}
}
