namespace Bratera.Service
{
	/// <summary>
	/// Common interface for all responses
	/// </summary>
	public interface IWithResultCode
	{
		/// <summary>
		/// Lets code read the outcome without depending on the full response shape.
		/// </summary>
		ResultCodeEnum ResultCode { get; set; }	
	}
}
