/*
 * Travel expense categories with implicit values 0 to 8 in declaration order, so inserting a
 * member renumbers every later one. Each member carries an English description that can be read
 * through System.ComponentModel reflection.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input;

[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
public enum TravelCategoryType
{
	[EnumMember]
	[Description("Car rental expense")]
	CARRENTAL,

	[EnumMember]
	[Description("Flight expense")]
	FLIGHT,

	[EnumMember]
	[Description("Lodging expense")]
	LODGING,

	[EnumMember]
	[Description("Train expense")]
	TRAIN,

	[EnumMember]
	[Description("Taxi expense")]
	TAXI,

	[EnumMember]
	[Description("Bus expense")]
	BUS,

	[EnumMember]
	[Description("Food expense")]
	FOOD,

	[EnumMember]
	[Description("Travel booking expense")]
	TRAVELBOOKINGFEE,

	[EnumMember]
	[Description("Other expense type")]
	OTHER
}
