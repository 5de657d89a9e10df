/*
 * Carries the onboarding URL returned for an onboarding request.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public class NewOnboardingResponse
    {
        public string OnboardingUrl { get; set; }
    }
}
