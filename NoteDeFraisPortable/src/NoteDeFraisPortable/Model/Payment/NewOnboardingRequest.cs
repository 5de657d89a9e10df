/*
 * Carries the legal representative's email for a new onboarding request.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public class NewOnboardingRequest
    {
        public string LegalRepresentativeEmail { get; set; }
    }
}
