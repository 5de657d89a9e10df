/*
 * Position of a stop within a trip, from Departure (0) through RoundTripReturn (4).
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
	public enum TripStepPostionEnum
	{
		[EnumMember]
		Departure = 0,
		[EnumMember]
		Destination = 1,
		[EnumMember]
		Step = 2,
		[EnumMember]
		Arrival = 3,
		[EnumMember]
		RoundTripReturn = 4,
	}
}
