/*
 * Collects the distance-and-rate pairs of a mileage equation, along with a running sum of constant
 * values and an electric car increase.
 */
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.Mileage
{
    [Serializable]
    public class MileageDistanceAndRate
    {
        public MileageDistanceAndRate()
        {
        }

        public MileageDistanceAndRate(decimal distance, decimal rate)
        {
            Distance = distance;
            Rate = rate;
        }

        public decimal Distance { get; set; }

        public decimal Rate { get; set; }
    }

    [Serializable]
    public class MileageEquationDetails
    {
        /// <summary>
        /// Starting with an empty list lets AddMileageExpressionInfo append straight away; if the
        /// list is later set to null, Add throws.
        /// </summary>
        public MileageEquationDetails()
        {
            MileageDistancesAndRates = new List<MileageDistanceAndRate>();
            ElectricCarIncrease = 0;
            ConstantValuesSum = 0;
        }

        public List<MileageDistanceAndRate> MileageDistancesAndRates { get; set; }

        public decimal ElectricCarIncrease { get; set; }

        public decimal ConstantValuesSum { get; set; }

        /// <summary>
        /// Each call appends one pair, duplicates included, and adds the constant. For example,
        /// (100, 0.5, 20) followed by (50, 0.3) gives two pairs and a ConstantValuesSum of 20.
        /// ElectricCarIncrease is never changed here.
        /// </summary>
        public void AddMileageExpressionInfo(decimal distance, decimal rate, decimal constantValue = 0)
        {
            MileageDistancesAndRates.Add(new MileageDistanceAndRate(distance, rate));
            ConstantValuesSum += constantValue;
        }
    }
}
