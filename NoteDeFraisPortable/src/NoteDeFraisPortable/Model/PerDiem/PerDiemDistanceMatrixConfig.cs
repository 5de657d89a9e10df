/*
 * One distance-table entry: an optional location and the package of rates that applies to it.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemDistanceMatrixConfig
    {
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ExtendedLocation Location { get; set; }

        [DataMember]
        public PerdiemPackage Package { get; set; }

        /// <summary>
        /// Builds the package from the lunch, night and dinner amounts (night comes before dinner
        /// in the parameter list) and its currency; BreakFast, Lodging and OtherExpenses stay 0.
        /// </summary>
        public PerDiemDistanceMatrixConfig(ExtendedLocation location,
            decimal lunchPackage, decimal nightPackage, decimal dinnerPackage, string perDiemPackageCurrency)
        {
            this.Location = location;
            this.Package = new PerdiemPackage
            {
                Lunch = lunchPackage,
                Dinner = dinnerPackage,
                Night = nightPackage,
                Currency = perDiemPackageCurrency
            };
        }
    }
}
