/*
 * Single sort key, CreationDate (1); no member has the default zero value.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BankAccountsSortBy
	{
		[EnumMember]
		CreationDate = 1
	}
}
