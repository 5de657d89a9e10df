namespace Bratera.Service.Common.Model.Locations
{
    /// <summary>
    /// Uri data converted to object to be passed in IMaps when returning results with properties not compatible with c#'s naming convention
    /// </summary>
    public class LocationData
    {
        /// <summary>
        /// Google's description for location's place id
        /// </summary>
        public string Description { get; set; }
    }
}
