/*
 * Data contract that carries the result of a mileage allowance computation back from the web
 * service, on top of the code and message held by BaseResponse. The full constructor passes code
 * and message to the base and copies every other argument into its matching property, while the
 * parameterless one leaves all members at their defaults. Members marked EmitDefaultValue false
 * are dropped from the payload when null or default, so a reader must treat absent and default as
 * the same. The one method turns the stored kilometre total into the unit the caller asks for.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Mileage;
using Newtonsoft.Json;

namespace NoteDeFraisPortable.WebService
{
    /// <summary>
    /// Result of a mileage computation. The Value, ValueInCurrency and ValueInLocalCurrency triplet
    /// carries the same amount in several currencies.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ComputesMileagesResponse : BaseResponse
    {
        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public decimal ValueInCurrency { get; set; }

        /// <summary>
        /// Names the currency of ValueInCurrency and CompensationAmountInCurrency; it is a free
        /// string, with no check against the amounts.
        /// </summary>
        [DataMember]
        public string MileageConfigurationCurrency { get; set; }
        
        [DataMember]
        public decimal ValueInLocalCurrency { get; set; }

        /// <summary>
        /// Distance already travelled before the current note, always in kilometres; convert with
        /// GetDistanceAlreadyTravelledInDistanceUnit.
        /// </summary>
        [DataMember]
        public decimal KmCummul { get; set; }

        /// <summary>
        /// Defaults to 0 in the full constructor when the caller does not pass a distance.
        /// </summary>
        [DataMember]
        public decimal Distance { get; set; }

        [DataMember]
        public bool IsCompensated { get; set; }

        /// <summary>
        /// EmitDefaultValue false: a zero amount is left out of the payload and reads back as 0, so
        /// zero and absent cannot be told apart.
        /// </summary>
        [DataMember(IsRequired=false, EmitDefaultValue = false)]
        public decimal CompensationAmount { get; set; }

        /// <summary>
        /// Like CompensationAmount, a zero is not emitted and reads back as 0.
        /// </summary>
        [DataMember(IsRequired=false, EmitDefaultValue = false)]
        public decimal CompensationAmountInCurrency { get; set; }
        
        [DataMember(IsRequired=false, EmitDefaultValue = false)]
        public decimal CompensationAmountInLocalCurrency { get; set; }
        
        [DataMember]
        public decimal RateToCompute { get; set; }

        [DataMember(IsRequired=false)]
        public string MileageConfigurationLastChangeDateMessage { get; set; }

        /// <summary>
        /// Nullable and still emitted when null, so a null is written explicitly as nil rather than
        /// left out.
        /// </summary>
        [DataMember]
        public decimal? SumValueAlreadyReimbursed { get; set; }

        [DataMember]
        public decimal? SumValueToReimburse { get; set; }
        
        [DataMember]
        public decimal? MileageTableRateValue { get; set; }

        [DataMember]
        public decimal? MileageTableConstantValue { get; set; }

        [DataMember]
        public string MileageValueEquationStr { get; set; }

        /// <summary>
        /// The constructor stores the caller's list reference as given, or null when the argument
        /// is omitted.
        /// </summary>
        [DataMember]
        public List<decimal> UsedRates { get; set; }

        [DataMember]
        public MileageConfigSourceEnum? MileageConfigSource { get; set; }
        
        /// <summary>
        /// Left out of the payload when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Nullable and omitted when null, so the reader sees true, false or no value at all.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? IsByTrip { get; set; }
        
        /// <summary>
        /// Unlike its nullable neighbours, this one is written even when null.
        /// </summary>
        [DataMember]
        public Guid? IkRateAssignmentId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? LastComputedDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? ElectricCarIncrease { get; set; }

        /// <summary>
        /// A null details object is left out of the payload.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public MileageEquationDetails MileageEquationDetails { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public RateType? RateType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal? BikeMobilityMileageValue { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public decimal? BikeMobilityMileageValueInCurrency { get; set; }

        /// <summary>
        ///     Return the distance already travelled (before current reimbursable note) formatted in the configuration distance unit
        /// </summary>
        /// <param name="distanceUnit"></param>
        public decimal GetDistanceAlreadyTravelledInDistanceUnit(DistanceUnitEnum distanceUnit)
        {
            // KmCummul is held in kilometres, so it is converted only for a mile unit. Every other
            // unit value returns the kilometre figure unchanged.
            return distanceUnit == DistanceUnitEnum.Kilometre ? KmCummul : MileageHelpers.ConvertDistanceFromKmToMile(KmCummul);
        }

        /// <summary>
        /// Leaves every member at its default value, for deserializers and object initializers.
        /// </summary>
        public ComputesMileagesResponse(){}

        /// <summary>
        /// Only code, message, amounts, rate and currency are required. Every other value defaults
        /// to null, or 0 for distance.
        /// </summary>
        public ComputesMileagesResponse(ResultCodeEnum code, string message, decimal value, decimal kmCummul, bool isCompensated, 
            decimal compensationAmount, decimal compensationAmountInCurrency, decimal compensationAmountInLocalCurrency, decimal rateToCompute, decimal valueInCurrency, 
            decimal valueInLocalCurrency, string mileageConfigurationCurrency, MileageConfigSourceEnum? mileageConfigSource = null, 
            decimal? sumValueAlreadyReimbursed = null, decimal? sumValueToReimburse = null, decimal? mileageTableRateValue = null, decimal? mileageTableConstantValue = null, string mileageValueEquationStr = null, List<decimal> usedRates = null, string mileageConfigurationLastChangeDateMessage = null,
            decimal distance = 0, DateTime? startDate = null, bool? isByTrip = null, 
            Guid? ikRateAssignmentId = null, DateTime? lastComputedDate = null, int? electricCarIncrease = null, MileageEquationDetails mileageEquationDetails = null, RateType? rateType = null,
            decimal? bikeMobilityMileageValue = null, decimal? bikeMobilityMileageValueInCurrency = null) : base(code, message)
        {
            // Each argument goes straight to its property without checks, so negative or mutually
            // inconsistent amounts pass through unchanged.
            Value = value;
            KmCummul = kmCummul;
            IsCompensated = isCompensated;
            CompensationAmount = compensationAmount;
            CompensationAmountInCurrency = compensationAmountInCurrency;            
            CompensationAmountInLocalCurrency = compensationAmountInLocalCurrency;
            RateToCompute = rateToCompute;
            ValueInCurrency = valueInCurrency;
            MileageConfigurationCurrency = mileageConfigurationCurrency;
            ValueInLocalCurrency = valueInLocalCurrency;
            MileageConfigurationLastChangeDateMessage = mileageConfigurationLastChangeDateMessage;
            // Stays 0 when the optional distance argument is not supplied.
            Distance = distance;
            SumValueAlreadyReimbursed = sumValueAlreadyReimbursed;
            SumValueToReimburse = sumValueToReimburse;
            MileageTableRateValue = mileageTableRateValue;
            MileageTableConstantValue = mileageTableConstantValue;
            MileageValueEquationStr = mileageValueEquationStr;
            // Same list instance the caller passed, so changes to it later are seen through this
            // property.
            UsedRates = usedRates;
            MileageConfigSource = mileageConfigSource;
            StartDate = startDate;
            IsByTrip = isByTrip;
            IkRateAssignmentId = ikRateAssignmentId;
            LastComputedDate = lastComputedDate;
            ElectricCarIncrease = electricCarIncrease;
            MileageEquationDetails = mileageEquationDetails;
            RateType = rateType;
            BikeMobilityMileageValue = bikeMobilityMileageValue;
            BikeMobilityMileageValueInCurrency = bikeMobilityMileageValueInCurrency;
        }
    }
}
