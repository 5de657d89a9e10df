using NoteDeFraisPortable.Model;

namespace Bratera.Service
{
	/// <summary>
	/// Common interface for all responses
	/// </summary>
	public interface IBaseResponse : IWithResultCode
	{
		/// <summary>
		/// Redeclared here although IWithResultCode already declares it; implementers satisfy both
		/// with one property.
		/// </summary>
		ResultCodeEnum ResultCode { get; set; }
		string UserMessage { get; set; }
		string Details { get; set; }
	}
}
