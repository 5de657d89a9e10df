using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Payment.Onboarding
{
    /// <summary>
    /// Derives from Exception directly, so BrateraException handlers miss it and it carries no
    /// Details.
    /// </summary>
    public class OnboardingFailedException : Exception
    {
        public OnboardingFailedException() : this("generic.operation.failed", null) { }

        protected OnboardingFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public OnboardingFailedException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
