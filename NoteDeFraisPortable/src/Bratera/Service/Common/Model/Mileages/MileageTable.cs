/*
 * Describes one mileage rate table: a rate type, distance and power axes, and a grid of
 * MileageRate cells in rows. Optional members record the last configuration change, rate-change
 * compensation and by-trip and electric-car settings. A second constructor builds a fixed-rate
 * table as a one-cell grid with no axes. IsFixedRate checks the grid and rate type, and
 * GetPivotsForByTripMileages turns the distance axis into by-trip band limits.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Model.Mileages
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MileageTable : IMileageTablePublicApi
    {
        [DataMember]
        public RateType RateType { get; set; }

        [DataMember]
        public int[] ListOfDistances { get; set; }

        [DataMember]
        public int[] ListOfPowers { get; set; }

        [DataMember]
        public MileageRate[][] Configuration { get; set; }

        [DataMember(IsRequired = false)]
        public DateTime? MileageConfigurationLastChangeDate { get; set; }

        [DataMember(IsRequired = false)]
        public bool DoCompensateRateChanges { get; set; }

        /// <summary>
        /// EmitDefaultValue = false leaves these out of the serialized data when null, and
        /// IsRequired = false lets payloads without them deserialize.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public bool? IsByTrip { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public bool? IsElectricCarIncreaseActivated { get; set; }

        public MileageTable() { }

        public MileageTable(
            RateType rateType,
            int[] listOfDistances,
            int[] listOfPowers,
            MileageRate[][] configuration,
            bool doCompensateRateChanges = false,
            DateTime? mileageConfigurationLastChangeDate = null,
            bool? isByTrip = false,
            bool? isElectricCarIncreaseActivated = false)
        {
            RateType = rateType;
            ListOfDistances = listOfDistances;
            ListOfPowers = listOfPowers;
            Configuration = configuration;

            DoCompensateRateChanges = doCompensateRateChanges;
            MileageConfigurationLastChangeDate = mileageConfigurationLastChangeDate;
            IsByTrip = isByTrip;
            IsElectricCarIncreaseActivated = isElectricCarIncreaseActivated;
        }

        /// <summary>
        /// Leaves the axes null and the optional members at their defaults, so IsByTrip is null
        /// here, while the main constructor defaults it to false.
        /// </summary>
        public MileageTable(decimal fixedRate, decimal constant)
        {
            RateType = RateType.FixedRate;
            ListOfDistances = null;
            ListOfPowers = null;
            Configuration = new MileageRate[][] { new MileageRate[] { new MileageRate(fixedRate, constant) } };
        }

        public bool IsFixedRate()
        {
            // A table with no grid is never fixed-rate.
            if (Configuration == null)
            {
                return false;
            }

            var isFixedRate = true;
            // Each row must hold exactly one distinct rate; constants are ignored. E.g. [[0.5,
            // 0.5], [0.5]] passes, but [[0.5, 0.6]] stops at the first row. Rows may differ from
            // each other: [[0.5], [0.6]] still passes. An empty row has zero distinct rates and
            // fails.
            foreach (var row in Configuration)
            {
                var nbDifferentRatesPerRows = row.Select(r => r.Rate).Distinct().Count();
                isFixedRate &= nbDifferentRatesPerRows == 1;
                
                if (!isFixedRate)
                {
                    break;
                }
            }

            // A uniform grid is not enough: RateType must also be FixedRate.
            return Configuration != null && RateType == RateType.FixedRate && isFixedRate;
        }

        /// <summary>
        /// The distance pivots of a by-trip table: its band limits, without the open last band
        /// (written -1), so a trip's distance fills one band more than there are pivots.
        /// </summary>
        public int[] GetPivotsForByTripMileages()
        {
            // Drops every non-positive entry, not only -1, and a null axis gives an empty array.
            // E.g. [10, 50, -1] gives [10, 50].
            return ListOfDistances == null ? new int[0] : ListOfDistances.Where(distance => distance > 0).ToArray();
        }
    }
}
