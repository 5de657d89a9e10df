using System.Collections.Generic;

namespace Bratera.Foundations.Logger.Dispatch
{
    /// <summary>
    /// An object with a collection of targets where log traces can be logged.
    /// </summary>
    public interface IWithDestinations
    {
        /// <summary>
        /// Destinations to where log traces will be logged.
        /// </summary>
        IList<ILoggerDestination> Destinations { get; }
    }
}
