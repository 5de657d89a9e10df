/*
 * Sort keys for bill lists; None is 12 rather than 0, so a zero value matches no member.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CompanyBillsSortBy
	{
		[EnumMember]
		TransactionDateDesc = 10,
		[EnumMember]
		TransactionDate = 11,
		[EnumMember]
		None = 12,
		[EnumMember]
		StartPeriod = 13,
		[EnumMember]
		EndPeriod = 14
	}
}
