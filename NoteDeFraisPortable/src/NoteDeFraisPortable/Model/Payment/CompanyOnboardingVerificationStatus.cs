/*
 * States of company onboarding and verification, numbered 0 to 12 and serialized as a data
 * contract.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Payment
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum CompanyOnboardingVerificationStatus
	{
		/// <summary>
		/// Zero is the default, so an unset status reads as WaitingForOnboarding.
		/// </summary>
		[EnumMember] WaitingForOnboarding = 0,
		[EnumMember] WaitingForIdentityVerification = 1,
		[EnumMember] IdentityVerificationProcessing = 2,
		[EnumMember] InsufficientDocumentQuality = 3,
		[EnumMember] InvalidIdentity = 4,
		[EnumMember] PendingDocumentRequest = 5,
		[EnumMember] WaitingForInformation = 6,
		[EnumMember] Pending = 7,
		[EnumMember] Enabled = 8,
		[EnumMember] Deactivated = 9,
		[EnumMember] Suspended = 10,
		[EnumMember] Closing = 11,
		[EnumMember] Closed = 12,
	}
}
