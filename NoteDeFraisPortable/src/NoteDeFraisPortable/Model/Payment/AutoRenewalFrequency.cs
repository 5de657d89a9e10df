/*
 * Whether a renewal happens once or repeats monthly; OneTime is the default zero value.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
	public enum AutoRenewalFrequency
	{
		[EnumMember]
		OneTime = 0,

		[EnumMember]
		Monthly = 1
	}
}
