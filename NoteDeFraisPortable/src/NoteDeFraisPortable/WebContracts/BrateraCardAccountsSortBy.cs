/*
 * Sort keys for card account lists: none, creation date, account name or status, numbered 0 to 3.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BrateraCardAccountsSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		CreationDate = 1,

		[EnumMember]
		AccountName = 2,

		[EnumMember]
		Status = 3,
	}
}
