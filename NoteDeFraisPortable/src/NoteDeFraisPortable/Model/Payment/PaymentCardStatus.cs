/*
 * Payment card states 0 to 5; here Enabled is 1 rather than BrateraCardStatus's 3, so the two
 * enums' numbers don't line up.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum PaymentCardStatus
	{
		[EnumMember] ConsentPending = 0,
		[EnumMember] Enabled = 1,
		[EnumMember] Suspended = 2,
		[EnumMember] Canceled = 3,
		[EnumMember] Canceling = 4,
		[EnumMember] Processing = 5,
	}
}
