/*
 * Sort keys for custom field lists; values 4 and 5 are unused, with IsActive at 6.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CustomFieldsSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		FieldName = 1,

		[EnumMember]
		DisplayLabelFR = 2,

		[EnumMember]
		DisplayLabelEN = 3,

		[EnumMember]
		IsActive = 6,
	}
}
