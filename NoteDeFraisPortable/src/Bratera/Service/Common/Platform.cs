/*
 * Holds the one process-wide IPlatformImplementation, set once through SetCurrentPlatform.
 */
using Bratera.Service.Common;

namespace Bratera.Service.Common
{
    public static class Platform
    {
        public static IPlatformImplementation CurrentPlatform { get; private set; }

        public static IPlatformImplementation SetCurrentPlatform(IPlatformImplementation platformImplementation)
        {
            // Setting the same instance again is accepted and returns it. Any different instance,
            // including null, throws once one is set.
            if (CurrentPlatform != null && CurrentPlatform != platformImplementation)
            {
                throw new System.InvalidOperationException("The platform implementation instance should be unique.");
            }
            CurrentPlatform = platformImplementation;
            return CurrentPlatform;
        }
    }
}
