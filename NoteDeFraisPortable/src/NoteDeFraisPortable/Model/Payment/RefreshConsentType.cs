/*
 * Two consent targets: a card (0, the default) or an account membership (1).
 */
namespace NoteDeFraisPortable.Model.Payment
{
	public enum RefreshConsentType
	{
		BrateraCard = 0,
		AccountMembership = 1
	}
}
