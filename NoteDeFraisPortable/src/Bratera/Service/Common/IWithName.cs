// ReSharper disable once CheckNamespace
namespace Bratera.Service.Common
{
    /// <summary>
    /// Any model that exposes a display name.
    /// </summary>
    public interface IWithName
    {
        string Name { get; }
    }
}
