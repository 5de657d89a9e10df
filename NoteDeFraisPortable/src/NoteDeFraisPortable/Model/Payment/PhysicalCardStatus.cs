/*
 * Physical card states numbered 0 to 8 and serialized as a data contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum PhysicalCardStatus
	{
		[EnumMember] ConsentPending = 0,
		[EnumMember] Activated = 1,
		[EnumMember] Suspended = 2,
		[EnumMember] Canceled = 3,
		[EnumMember] Canceling = 4,
		[EnumMember] ToActivate = 5,
		[EnumMember] Renewed = 6,
		[EnumMember] None = 7,
		[EnumMember] Destroyed = 8,
		/// <summary>
		/// Suspend and WaitingForActivation are aliases sharing values 2 and 5 with Suspended and
		/// ToActivate, so either name yields the same number.
		/// </summary>
		[EnumMember] Suspend = Suspended,
		[EnumMember] WaitingForActivation = ToActivate,
	}
}
