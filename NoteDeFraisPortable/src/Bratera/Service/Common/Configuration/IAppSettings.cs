namespace Bratera.Service.Common.Configuration
{
    /// <summary>
    /// The host's application settings, as a platform hands them on.
    /// </summary>
    public interface IAppSettings
    {
    }
}
