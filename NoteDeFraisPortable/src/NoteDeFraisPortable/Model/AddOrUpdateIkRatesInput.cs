/*
 * Carries the fields needed to create or update a mileage rate set, and checks that enough of them
 * are filled in before use. Serializers use the parameterless constructor, and callers use the
 * full constructor. IsValidMileageConfigurationInput then decides whether the input can be
 * processed, with different rules for a company's default mileage configuration and for a named
 * rate set.
 */
using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateIkRatesInput
    {
        [DataMember] public Guid? IkRateId { get; set; }

        [DataMember] public string IkRateReference { get; set; }

        [DataMember] public string PeriodLabel { get; set; }

        [DataMember] public string Currency { get; set; }

        [DataMember] public CumulTypes CumulType { get; set; }

        [DataMember] public bool DoCumulateByIkrate { get; set; }

        [DataMember] public int? Year { get; set; }

        [DataMember] public InternalVehicleType? InternalVehicleType { get; set; }

        [DataMember] public VehicleType VehicleType { get; set; }

        [DataMember] public bool IsDefaultCompanyMileageConfig { get; set; }

        [DataMember] public MileageConfigurationInput MileageConfigurationInput { get; set; }

        [DataMember] public DistanceUnitEnum DistanceUnit { get; set; }

        public AddOrUpdateIkRatesInput()
        {
        }

        /// <summary>
        /// Kilometers and Car are the defaults. An explicit null distance unit is still turned into
        /// Kilometers below, but a null vehicle kind stays null. IkRateId and DoCumulateByIkrate
        /// keep their defaults and must be set afterwards when needed.
        /// </summary>
        public AddOrUpdateIkRatesInput(string ikRateReference, string currency,
            CumulTypes cumulType, int? year, bool isValidatorsUpdate, string periodLabel,
            VehicleType vehicleType, bool isDefaultCompanyMileageConfig, bool isActive,
            MileageConfigurationInput mileageConfigurationInput, DistanceUnitEnum? distanceUnit = DistanceUnitEnum.Kilometers, InternalVehicleType? internalVehicleType = Model.InternalVehicleType.Car)
        {
            IkRateReference = ikRateReference;
            Currency = currency;
            CumulType = cumulType;
            Year = year;
            InternalVehicleType = internalVehicleType;
            VehicleType = vehicleType;
            IsDefaultCompanyMileageConfig = isDefaultCompanyMileageConfig;
            MileageConfigurationInput = mileageConfigurationInput;
            PeriodLabel = periodLabel;
            DistanceUnit = distanceUnit ?? DistanceUnitEnum.Kilometers;
        }

        /// <summary>
        /// Both branches require a year or a non-blank period label, a non-blank currency and a
        /// mileage table. MileageConfigurationInput must be non-null because its table is read
        /// directly. Only a non-default configuration also needs an identity, either a non-blank
        /// reference or an IkRateId. Example: Year = null, PeriodLabel = "Q1", Currency = "EUR"
        /// with a table passes as a default configuration, but as a named set it also needs a
        /// reference or an id.
        /// </summary>
        public bool IsValidMileageConfigurationInput()
        {
            if (IsDefaultCompanyMileageConfig)
            {
                return (Year != null || !string.IsNullOrWhiteSpace(PeriodLabel)) && !string.IsNullOrWhiteSpace(Currency) && MileageConfigurationInput.MileageTable != null;
            }

            return (!string.IsNullOrWhiteSpace(IkRateReference) || IkRateId != null)
                   && (Year != null || !string.IsNullOrWhiteSpace(PeriodLabel))
                   && !string.IsNullOrWhiteSpace(Currency)
                   && MileageConfigurationInput.MileageTable != null;
        }
    }
}
