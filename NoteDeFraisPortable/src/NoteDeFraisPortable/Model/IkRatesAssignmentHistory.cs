/*
 * One history entry: an IkRatesAssignment plus the StartTime/EndTime pair that
 * IWithStartTimeAndEndTime requires and a LastChangedBy string.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = Constants.WebServiceNamespace)]
	public class IkRatesAssignmentHistory : IkRatesAssignment, IWithStartTimeAndEndTime
	{
		[DataMember] public DateTime StartTime { get; set; }
		[DataMember] public DateTime EndTime { get; set; }
		[DataMember] public string LastChangedBy { get; set; }
	}
}
