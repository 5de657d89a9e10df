/*
 * Bundles an onboarding progress status with a redirect flag, an onboarding id and an
 * identity-verification URL, all settable. Without arguments the status is NotStarted, the flag
 * false and both strings null.
 */
namespace Bratera.Service.Common.Model.Payment.Outputs
{
    public class OnboardingProgressStatus
    {
        public OnboardingProgressStatusEnum Status { get; set; } = OnboardingProgressStatusEnum.NotStarted;
        public bool CanRedirectToSwan { get; set; }
        public string OnboardingId { get; set; }
        public string VerifyAccountHolderIdentityUrl;

        /// <summary>
        /// The id and URL are optional and default to null.
        /// </summary>
        public OnboardingProgressStatus(OnboardingProgressStatusEnum status, bool canRedirectToSwan, string onboardingId = null, string verifyAccountHolderIdentityUrl = null)
        {
            Status = status;
            CanRedirectToSwan = canRedirectToSwan;
            OnboardingId = onboardingId;
            VerifyAccountHolderIdentityUrl = verifyAccountHolderIdentityUrl;
        }

        public OnboardingProgressStatus() { }
    }
}
