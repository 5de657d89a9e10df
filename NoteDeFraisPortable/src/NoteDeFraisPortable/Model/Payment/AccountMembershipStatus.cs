/*
 * Lifecycle states of an account membership, held as fixed integers 0 through 5.
 */
namespace NoteDeFraisPortable.Model.Payment
{
	public enum AccountMembershipStatus
	{
		ConsentPending=0,
		InvitationSent = 1,
		BindingUserError = 2,
		Enabled = 3,
		Suspended = 4,
		Disabled = 5,
	}
}
