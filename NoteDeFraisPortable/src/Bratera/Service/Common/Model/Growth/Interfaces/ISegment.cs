using System;
using System.Collections.Generic;

namespace Bratera.Service.Common.Model.Growth.Interfaces
{
    /// <summary>
    /// Used between microservices to be streamlined to Candu
    /// </summary>
    public interface ISegment
    {
        /// <summary>
        /// Segments is a HashSet, so the same segment name is stored only once.
        /// </summary>
        Guid Id { get; set; }
        HashSet<string> Segments { get; set; }
    }
}
