/*
 * Groups a vehicle's total traveled distance, expressed in the given unit, with a list of
 * IKRateCumulDetails entries.
 */
using System.Collections.Generic;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService.Vehicles
{
    public class VehicleTraveledDistanceDetails
    {
        public DistanceUnitEnum DistanceUnit { get; set; }
        public decimal TotalDistance { get; set; }
        public List<IKRateCumulDetails> IkrateCumulDetailsList { get; set; }

        /// <summary>
        /// Copies the values without conversion, so TotalDistance must already be in DistanceUnit.
        /// </summary>
        public VehicleTraveledDistanceDetails(DistanceUnitEnum distanceUnit, decimal totalDistance, List<IKRateCumulDetails> ikrateCumulDetailsList)
        {
            DistanceUnit = distanceUnit;
            TotalDistance = totalDistance;
            IkrateCumulDetailsList = ikrateCumulDetailsList;
        }
    }
}
