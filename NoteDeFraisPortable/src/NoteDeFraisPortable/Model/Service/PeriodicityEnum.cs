/*
 * Recurrence choices numbered 1, 7, 15 and 31; StringEnumConverter makes Newtonsoft JSON read and
 * write them by name, so renaming a member changes the JSON.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NoteDeFraisPortable.Model.Service
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	[JsonConverter(typeof(StringEnumConverter))]
	public enum PeriodicityEnum
	{
		[EnumMember]
		EveryDay = 1,

		[EnumMember]
		EveryWeek = 7,

		[EnumMember]
		SpecificDatesInMonth = 15,

		[EnumMember]
		EveryMonth = 31
	}
}
