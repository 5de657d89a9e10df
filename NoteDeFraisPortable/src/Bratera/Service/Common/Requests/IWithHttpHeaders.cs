namespace Bratera.Service.Common.Requests
{
	/// <summary>
	/// A client whose request and response headers can be read back.
	/// </summary>
	public interface IWithHttpHeaders
	{
	}
}
