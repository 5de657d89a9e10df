/*
 * Pairs an onboarding filling status with an optional link URI; the parameterless constructor
 * leaves the status NotStarted and the link null.
 */
using System;

namespace Bratera.Service.Common.Model.Payment.Outputs
{
    public class OnboardingFillingProgress
    {
        public OnboardingFillingProgressEnum Status { get; set; } = OnboardingFillingProgressEnum.NotStarted;
        public Uri OnboardingLink { get; set; }

        public OnboardingFillingProgress() { }

        public OnboardingFillingProgress(OnboardingFillingProgressEnum status, Uri onboardingLink = null)
        {
            Status = status;
            OnboardingLink = onboardingLink;
        }
    }
}
