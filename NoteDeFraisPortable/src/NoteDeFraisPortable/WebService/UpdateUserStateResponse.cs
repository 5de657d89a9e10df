/*
 * Response that returns a user and login after a state change. The parameterless constructor is
 * private, so outside code must supply a code and message.
 */
using System.Runtime.Serialization;
using Bratera.Service;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
	[DataContract(Namespace="http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class UpdateUserStateResponse : BaseResponse
	{
		#region Properties

		[DataMember]
		public UserAndLogin User { get; set; }

		#endregion

		#region Constructors

		[JsonConstructor]
		private UpdateUserStateResponse() : base()
		{
		}

		public UpdateUserStateResponse(ResultCodeEnum code, string message, UserAndLogin user = null) : base(code, message)
		{
			User = user;
		}

		#endregion
	}
}
