/*
 * Four naming layouts built from start and end dates, a pay id, an employee name, or the current
 * month.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Service
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum NamStructureEnum
	{
		[EnumMember]
		StartEndDate = 0,
		[EnumMember]
		PayIdWithStartEndDate = 1,
		[EnumMember]
		EmployeeNameWithStartEndDate = 2,
		[EnumMember]
		EmployeeNameWithCurrentMonth = 3
	}
}
