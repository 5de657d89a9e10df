/*
 * Holds the figures of one mileage computation: cumulative and current distance, sums already
 * reimbursed and still to reimburse, the table rate and constant, the rate type, the equation text
 * and the rates used.
 */
using Bratera.Service.Common.Model.Mileages;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Mileage
{
    public class MileageCalculationDetails
    {
        [DataMember]
        public decimal? CummulKm { get; set; }

        /// <summary>
        /// CurrentDistance and Value are non-nullable, so they read 0 when absent, whereas the
        /// nullable fields stay null.
        /// </summary>
        [DataMember]
        public decimal CurrentDistance { get; set; }

        [DataMember]
        public decimal? SumValueAlreadyReimbursedForCompensation { get; set; }

        [DataMember]
        public decimal? SumValueToReimburse { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public decimal? MileageTableRateValue { get; set; }

        [DataMember]
        public decimal? MileageTableConstantValue { get; set; }

        [DataMember]
        public RateType RateType { get; set; }

        [DataMember]
        public string ComputeMileageEquation { get; set; }

        /// <summary>
        /// UsedRates stays null until it is assigned, because the constructor sets nothing.
        /// </summary>
        [DataMember]
        public List<decimal> UsedRates { get; set; }

        /// <summary>
        /// JsonConstructor makes Newtonsoft use this empty constructor and then fill the properties
        /// through their setters.
        /// </summary>
        [JsonConstructor]
        public MileageCalculationDetails()
        {
        }
    }
}
