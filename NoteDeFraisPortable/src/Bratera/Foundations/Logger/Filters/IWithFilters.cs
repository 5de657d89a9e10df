namespace Bratera.Foundations.Logger.Filters
{
    /// <summary>
    /// Exposes a collection to which <see cref="ILoggerFilter"/> filters can be attached.
    /// </summary>
    public interface IWithFilters
    {
        /// <summary>
        /// Collection to which filters can be attached to.
        /// </summary>
        ILoggerFilterCollection Filters { get; }
    }
}
