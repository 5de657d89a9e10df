/*
 * Card lifecycle states, fixed at 0 through 10 and marked for data-contract serialization; the
 * Bratera common model import supplies the extra attribute on Restricted.
 */
using Bratera.Service.Common.Model;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum BrateraCardStatus
	{
		[EnumMember] ConsentPending = 0,
		[EnumMember] InvitationSent = 1,
		[EnumMember] WaitingForOnboarding = 2,
		[EnumMember] Enabled = 3,
		[EnumMember] Suspended = 4,
		[EnumMember] Disabled = 5,
		[EnumMember] BindingUserError = 6,
		[EnumMember] WaitingForIdentityVerification = 7,
		[EnumMember] Canceled = 8,
		[EnumMember] Processing = 9,
		[EnumMember]
		[OpenApiIgnoreEnum]
		Restricted = 10,
		/// <summary>
		/// Activated is an alias with the same value, 3, as Enabled, so the two compare equal and
		/// parse to the same number.
		/// </summary>
		Activated = Enabled,
	}
}
