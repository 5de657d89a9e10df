using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
	/// <summary>
	/// Tells if a periode of the trip is less than 8h, between 8 and 24h or equal to 24h
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum PerDiemTarification
	{
		/// <summary>
		/// Values are not contiguous: 2 is never used, and grouped ranges overlap across country
		/// rules, so compare by exact value and never by order.
		/// </summary>
		[EnumMember] LessThanEightHours = 0,
		[EnumMember] BetweenEightAndTwentyFourHours = 1,

		// Perdiem DE
		[EnumMember] TwentyFourHours = 3,
		[EnumMember] BetweenEightAndTwelveHours = 4,
		[EnumMember] AboveTwelveHours = 5,

		// Perdiem BE
		[EnumMember] EightHours = 6,

		// Table standard 2019
		[EnumMember] LessThanFiveHours = 7,
		[EnumMember] LessThanTwelveHours = 8,
		[EnumMember] BetweenFiveAndTwelveHours = 9,
		[EnumMember] BetweenTwelveAndEighteenHours = 10,
		[EnumMember] OverEighteenHours = 11,
		[EnumMember] GermanMoreThanEightHours = BetweenEightAndTwentyFourHours,
		[EnumMember] GreaterThanOrEqual12Hours = AboveTwelveHours,
		[EnumMember] GreaterThanOrEqual8LessThan12Hours = BetweenEightAndTwelveHours,
		[EnumMember] LessThan8Hours = LessThanEightHours,
		[EnumMember] MSP_24HoursPerDiem = TwentyFourHours,
		[EnumMember] GreaterThanOrEqual8LessThanOrEqual24Hours = BetweenEightAndTwentyFourHours,
	}
}
