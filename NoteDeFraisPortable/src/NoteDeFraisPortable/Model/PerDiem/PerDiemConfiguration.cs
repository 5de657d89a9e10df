/*
 * Per-diem configuration model and its storage form. Each constructor of PerDiemConfiguration sets
 * a year, currency, country and active flag and fills one rate table, and it also stamps the
 * matching PerdiemType: time-keyed tables, distance-keyed tables, IEG entries or the
 * FRPublicSector2006 configuration. PerDiemConfigurationInDB keeps a list of these configurations
 * as one JSON string, converted through GetPerDiemConfiguration and SetPerDiemConfiguration.
 * PerDiemConfigurationHistory adds a validity window and the last editor to that stored row.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model.PerDiem
{
    /// <summary>
    /// Named locality whose cities and zip codes are each kept as a single string.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class Locality
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Cities { get; set; }
        [DataMember]
        public string ZipCodes { get; set; }

        public Locality(string name, string cities, string zipCodes)
        {
            this.Name = name;
            this.Cities = cities;
            this.ZipCodes = zipCodes;
        }
    }

    /// <summary>
    /// On an object built through one of the typed constructors, PerdiemType shows which table
    /// member is filled; the other tables stay null, and members marked EmitDefaultValue = false
    /// are then left out of serialized output.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemConfiguration : IPerdiemConfiguration, IPerdiemTables
    {
        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public string PerDiemConfigurationCurrency { get; set; }

        [DataMember]
        public bool? IsActive { get; set; }

        [DataMember]
        public string PerdiemCountry { get; set; }

        [DataMember]
        public PerDiemType? PerdiemType { get; set; }

        /// <summary>
        /// Only the time and distance constructors set this; the IEG and public-sector constructors
        /// leave it null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PerdiemCalculationPeriodType? PerdiemCalculationPeriodType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, List<PerDiemTable>> PerDiemConfigurationDictionary { get; set; }

        /// <summary>
        /// Keyed by a decimal, unlike the string keys of the time and IEG tables.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> PerDiemConfigurationDistanceDictionary { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Dictionary<string, List<IEGPerdiemConfig>> IEGPerDiemConfigurationDictionary { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public FRPublicSectorPerdiemConfig PerDiemFRPublicSector2006Configuration { get; set; }

        /// <summary>
        /// Time-based configuration that sets PerdiemType to Time. Its parameters take the currency
        /// before the country code, the reverse of the other constructors, so positional arguments
        /// must not be swapped.
        /// </summary>
        public PerDiemConfiguration(Dictionary<string, List<PerDiemTable>> perDiemConfigurationDictionary
            , int year, string perDiemConfigurationCurrency, bool isActive, string countryCode, PerdiemCalculationPeriodType perdiemCalculationPeriodType)
        {
            this.PerDiemConfigurationDictionary = perDiemConfigurationDictionary;

            this.Year = year;

            this.PerDiemConfigurationCurrency = perDiemConfigurationCurrency;
            this.IsActive = isActive;
            this.PerdiemType = PerDiemType.Time;
            this.PerdiemCalculationPeriodType = perdiemCalculationPeriodType;
            this.PerdiemCountry = countryCode;
        }

        /// <summary>
        /// Distance-based configuration that sets PerdiemType to Distance; here the country code
        /// comes before the currency.
        /// </summary>
        public PerDiemConfiguration(Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> perDiemConfigurationDistanceDictionary
            , int year, string countryCode, string perDiemConfigurationCurrency, bool isActive, PerdiemCalculationPeriodType perdiemCalculationPeriodType)
        {
            this.Year = year;
            this.PerDiemConfigurationCurrency = perDiemConfigurationCurrency;
            this.IsActive = isActive;
            this.PerdiemType = PerDiemType.Distance;
            this.PerDiemConfigurationDistanceDictionary = perDiemConfigurationDistanceDictionary;
            this.PerdiemCalculationPeriodType = perdiemCalculationPeriodType;
            this.PerdiemCountry = countryCode;
        }

        /// <summary>
        /// IEG configuration that sets PerdiemType to IEG and takes no calculation period type.
        /// </summary>
        public PerDiemConfiguration(Dictionary<string, List<IEGPerdiemConfig>> iegPerDiemConfigurationDictionary
            , int year, string countryCode, string perDiemConfigurationCurrency, bool isActive)
        {
            this.Year = year;
            this.PerDiemConfigurationCurrency = perDiemConfigurationCurrency;
            this.IsActive = isActive;
            this.PerdiemType = PerDiemType.IEG;
            this.IEGPerDiemConfigurationDictionary = iegPerDiemConfigurationDictionary;
            this.PerdiemCountry = countryCode;
        }

        /// <summary>
        /// FRPublicSector2006 configuration that sets the matching PerdiemType and takes no
        /// calculation period type.
        /// </summary>
        public PerDiemConfiguration(FRPublicSectorPerdiemConfig publicSectorFRPerDiemConfiguration, int year, string countryCode,
            string perDiemConfigurationCurrency, bool isActive)
        {
            this.Year = year;
            this.IsActive = isActive;
            this.PerdiemType = PerDiemType.FRPublicSector2006;
            this.PerdiemCountry = countryCode;
            this.PerDiemConfigurationCurrency = perDiemConfigurationCurrency;
            this.PerDiemFRPublicSector2006Configuration = publicSectorFRPerDiemConfiguration;
            this.PerDiemConfigurationCurrency = perDiemConfigurationCurrency;
        }

        /// <summary>
        /// Leaves PerdiemType null and no table set; the values come from the caller or from
        /// deserialization.
        /// </summary>
        public PerDiemConfiguration() { }
    }

    /// <summary>
    /// Stored row for a company's set of per-diem configurations; the list exists only as JSON in
    /// PerDiemConfigurationsStr.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemConfigurationInDB : IWithId, IPersistentObject, IWithCompanyId, IWithLastChangedBy
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid Company_Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PerDiemConfigurationsStr { get; set; }

        [DataMember]
        public bool? IsActive { get; set; }

        /// <summary>
        /// Deserializes the JSON on each call, so the returned list is new each time, and edits to
        /// it persist only once it is passed back to SetPerDiemConfiguration.
        /// </summary>
        public List<PerDiemConfiguration> GetPerDiemConfiguration()
        {
            return SerializationHelpers.FromSerializedString<List<PerDiemConfiguration>>(this.PerDiemConfigurationsStr, SerializationType.Json);
        }

        /// <summary>
        /// Serializes the whole list to JSON and overwrites whatever PerDiemConfigurationsStr held
        /// before.
        /// </summary>
        public void SetPerDiemConfiguration(List<PerDiemConfiguration> perDiemConfigurations)
        {
            this.PerDiemConfigurationsStr = SerializationHelpers.ToSerializedString(perDiemConfigurations, SerializationType.Json, false);
        }
    }

    /// <summary>
    /// Time-bounded snapshot of a stored configuration row, recording its validity window and who
    /// last changed it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemConfigurationHistory : PerDiemConfigurationInDB, IWithStartTimeAndEndTime
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string LastChangedBy { get; set; }
    }
}
