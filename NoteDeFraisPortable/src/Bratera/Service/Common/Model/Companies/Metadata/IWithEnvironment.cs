/*
 * Exposes a nullable CustomEnvironment, so an implementer may report no environment.
 */
namespace Bratera.Service.Common.Model.Companies.Metadata
{
    public interface IWithEnvironment
    {
        CustomEnvironment? Environment { get; }
    }
}
