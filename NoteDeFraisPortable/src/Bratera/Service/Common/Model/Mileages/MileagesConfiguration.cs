/*
 * Groups one mileage table per VehicleType for a given year, with an optional currency,
 * configuration source and distance unit.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;

namespace Bratera.Service.Common.Model.Mileages
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MileagesConfiguration
    {
        [DataMember]
        public Dictionary<VehicleType, MileageTable> MileagesConfigurationDictionary { get; set; }

        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public string MileageConfigurationCurrency { get; set; }

        /// <summary>
        /// Source and unit are omitted from serialized data when null and may be absent on input.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public MileageConfigSourceEnum? MileageConfigSource { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public DistanceUnitEnum? DistanceUnit { get; set; }

        /// <summary>
        /// MileageConfigSource is never set here and stays null until assigned; the dictionary
        /// reference is stored as given, without a copy or null check.
        /// </summary>
        public MileagesConfiguration(
            Dictionary<VehicleType, MileageTable> mileagesConfigurationDictionary,
            int year,
            string mileageConfigurationCurrency = null,
            DistanceUnitEnum? distanceUnit = null)
        {
            MileagesConfigurationDictionary = mileagesConfigurationDictionary;
            Year = year;
            MileageConfigurationCurrency = mileageConfigurationCurrency;
            DistanceUnit = distanceUnit;
        }
    }
}
