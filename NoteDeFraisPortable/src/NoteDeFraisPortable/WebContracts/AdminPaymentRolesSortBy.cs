/*
 * Sort keys for admin payment-role lists; these are plain values 10, 20 and 30, not the bit flags
 * of PaymentRolesEnum.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebContracts
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public enum AdminPaymentRolesSortBy
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		CanInitiatePayments = 10,

		[EnumMember]
		CanManageMemberships = 20,

		[EnumMember]
		CanViewAccount = 30,
	}
}
