/*
 * Outcome states of an identity check, from Uninitiated (0, the default) to ValidIdentity (4),
 * serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum IdentificationStatus
	{
		[EnumMember] Uninitiated = 0,
		[EnumMember] Processing = 1,
		[EnumMember] InsufficientDocumentQuality = 2,
		[EnumMember] InvalidIdentity = 3,
		[EnumMember] ValidIdentity = 4,
	}
}
