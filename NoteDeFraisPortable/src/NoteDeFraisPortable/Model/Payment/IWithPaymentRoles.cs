/*
 * Read-only view of three payment permissions, matching the three single flags in
 * PaymentRolesEnum.
 */
namespace NoteDeFraisPortable.Model.Payment
{
	public interface IWithPaymentRoles
	{
		bool CanInitiatePayments { get; }
		bool CanViewAccount { get; }
		bool CanManageMemberships { get; }
	}
}
