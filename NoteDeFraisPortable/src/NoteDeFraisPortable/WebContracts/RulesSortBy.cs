/*
 * Sort keys for rule lists: none (0), name (5) or active state (10).
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum RulesSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		Name = 5,

		[EnumMember]
		IsActive = 10,
	}
}
