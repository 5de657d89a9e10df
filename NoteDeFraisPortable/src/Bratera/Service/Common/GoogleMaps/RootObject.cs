using System.Collections.Generic;

namespace Bratera.Service.Common.GoogleMaps
{
    /// <summary>
    /// A directions answer of the maps service: its routes, each made of legs with a distance in metres.
    /// </summary>
    public class RootObject
    {
        public List<Route> routes { get; set; }
    }

    public class Route
    {
        public List<Leg> legs { get; set; }
    }

    public class Leg
    {
        public Distance distance { get; set; }
    }

    public class Distance
    {
        /// <summary>
        /// The distance in metres.
        /// </summary>
        public int value { get; set; }
    }
}
