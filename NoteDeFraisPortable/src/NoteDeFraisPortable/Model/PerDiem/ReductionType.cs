/*
 * Percentage (1) or Value (2); the default zero value matches neither member.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum ReductionType
	{
		[EnumMember]
		Percentage = 1,
		[EnumMember]
		Value = 2,
	}
}
