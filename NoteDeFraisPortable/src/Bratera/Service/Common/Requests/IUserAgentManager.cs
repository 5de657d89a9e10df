namespace Bratera.Service.Common.Requests
{
	/// <summary>
	/// A client whose user agent can be changed.
	/// </summary>
	public interface IUserAgentManager
	{
	}
}
