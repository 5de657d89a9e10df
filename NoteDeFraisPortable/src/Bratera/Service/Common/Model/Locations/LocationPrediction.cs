/*
 * Wraps a list of LocationData entries as Predictions; the list may be null.
 */
using System.Collections.Generic;

namespace Bratera.Service.Common.Model.Locations
{
    public class LocationPrediction
    {
        public List<LocationData> Predictions { get; set; }
    }
}
