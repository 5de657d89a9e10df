/*
 * Response that returns the user's login result together with the code and message after a
 * settings update. The parameterless constructor serves Json.NET.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Common;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
	[DataContract(Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateSettingsResponse : BaseResponse
	{
		#region Properties

		[DataMember]
		public LoginResult User { get; set; }

		#endregion

		#region Constructors

		[JsonConstructor]
		public UpdateSettingsResponse() : base()
		{
		}

		/// <summary>
		/// Unlike most sibling responses, the login result has no default here, so every caller
		/// must pass it explicitly, even as null.
		/// </summary>
		public UpdateSettingsResponse(ResultCodeEnum code, string message, LoginResult loginResult) : base(code, message)
		{
			User = loginResult;
		}

		#endregion
	}
}
