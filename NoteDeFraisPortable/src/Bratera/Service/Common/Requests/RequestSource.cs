namespace Bratera.Service.Common.Requests
{
    /// <summary>
    /// Where a request comes from.
    /// </summary>
    public enum RequestSource
    {
        Unknown = 0,
    }
}
