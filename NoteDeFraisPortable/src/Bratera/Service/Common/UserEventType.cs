/*
 * Serializable user event kinds with explicit values 0 to 6, so a stored code keeps its meaning
 * however the members are ordered.
 */
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum UserEventType
	{
		[EnumMember]
		UpdateState = 0,

		[EnumMember]
		UpdateSettings = 1,

		[EnumMember]
		Creation = 2,

		[EnumMember]
		ImportUsersUpdate = 3,
		
		[EnumMember]
		UpdatePassword = 4,

		[EnumMember]
		AddUserTemporaryPassword = 5,

		[EnumMember]
		SendValidationLink = 6
	}
}
