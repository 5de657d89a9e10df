/*
 * Travel and expense integration kinds with explicit, sparse codes, so adding a member never
 * shifts an existing value.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input;

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum TravelAgencyType
{
	[EnumMember]
	TravelEgencia = 100,
	[EnumMember]
	TravelUber = 101,
	[EnumMember] 
	ExpensesNotilus = 200,
	[EnumMember]
	TravelAmex = 202,
	[EnumMember]
	BrateraTravel = 203,
	[EnumMember]
	AirPlusTravel = 205,
	[EnumMember]
	TravelPerk = 207,
}
