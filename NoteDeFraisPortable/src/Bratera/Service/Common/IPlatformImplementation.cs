/*
 * Bundles what a hosting platform supplies: host paths inherited from IHostPathProvider, app
 * settings, slot and environment flags, resource and instance names, a logger and the current
 * request context.
 */
using Bratera.Service.Common.Configuration;
using Bratera.Service.Common.Requests;

namespace Bratera.Service.Common
{
    public interface IPlatformImplementation : IHostPathProvider
    {
        IAppSettings AppSettings { get; }

        bool IsStagingSlot { get; }
        bool IsRunningLocally { get; }
        bool IsForUnitTesting { get; }

        string ResourceName { get; }
        string InstanceName { get; }

        IServiceLogger ServiceLogger { get; }

        IRequestContext RequestContext { get; }
    }
}
