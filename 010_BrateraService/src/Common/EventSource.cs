namespace Bratera.Service.Common
{
    /// <summary>
    /// What an event traced by an <see cref="IServiceLogger"/> comes from.
    /// </summary>
    public enum EventSource
    {
    }

    /// <summary>
    /// What was done in an event traced by an <see cref="IServiceLogger"/>.
    /// </summary>
    public enum EventAction
    {
    }
}
