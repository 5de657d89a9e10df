/*
 * Sort keys for absence lists, spaced by tens from None (0) to State (40), serialized as a data
 * contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum AbsencesSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		StartDate = 10,

		[EnumMember]
		EndDateDate = 20,

		[EnumMember]
		OwnerFullName = 30,

		[EnumMember]
		State = 40
	}
}
