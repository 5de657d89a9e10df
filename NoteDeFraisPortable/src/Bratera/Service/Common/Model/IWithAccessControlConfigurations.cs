/*
 * Exposes access-control configurations held as one read-write string.
 */
namespace Bratera.Service.Common.Model
{
    public interface IWithAccessControlConfigurations
    {
        string AccessControlConfigurationsStr { get; set; }
    }
}
