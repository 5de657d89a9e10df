/*
 * Sort keys for company lists; None is the default zero, and the other keys are unevenly spaced
 * from 10 to 40, such as 10, 11, 20 and 22.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CompaniesSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		Name = 10,

		[EnumMember]
		DateCreation = 11,

		[EnumMember]
		Mail = 20,

		[EnumMember]
		CountryCode = 22,

		[EnumMember]
		Currency = 25,

		[EnumMember]
		ClientCode = 28,

		[EnumMember]
		PhoneNumber = 30,

		[EnumMember]
		PrepaidUsers = 34,

		[EnumMember]
		OfferStartDate = 36,

		[EnumMember]
		OfferEndDate = 38,

		[EnumMember]
		OfferType = 40,
	}
}
