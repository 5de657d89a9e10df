/*
 * Serializable contact restriction where All is zero. OnlyInternal and OnlyExternal are aliases of
 * Coworker and External, not extra values.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Helpers
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum AllowedContactTypeToAddByEmployee
	{
		[EnumMember]
		All = 0,
		[EnumMember]
		Coworker,
		[EnumMember]
		External,
		[EnumMember]
		None,
		OnlyInternal = Coworker,
		OnlyExternal = External
	}
}
