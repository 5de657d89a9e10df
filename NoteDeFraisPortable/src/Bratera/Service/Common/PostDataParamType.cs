namespace Bratera.Service.Common
{
	/// <summary>
	/// Type of upload file content
	/// </summary>
	public enum PostDataParamType
	{
		/// <summary>
		/// string field
		/// </summary>
		Field,

		/// <summary>
		/// file upload
		/// </summary>
		File
	}
}
