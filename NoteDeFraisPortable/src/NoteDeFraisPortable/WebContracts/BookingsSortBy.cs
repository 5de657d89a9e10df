/*
 * Sort keys for booking lists, numbered 0 to 4, with None as the default zero value.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BookingsSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		DateCreation = 1,

		[EnumMember]
		StartDate = 2,

		[EnumMember]
		Type = 3,

		[EnumMember]
		Employee = 4
	}
}
