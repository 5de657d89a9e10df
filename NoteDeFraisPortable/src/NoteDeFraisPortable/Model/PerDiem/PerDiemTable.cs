/*
 * Per diem rate table for one location, made of a values array, a reduction type, a currency, and
 * a package holding a lodging amount and reductions for meals and other expenses. The constructor
 * builds the package from its arguments. TakeFromValuesArray and
 * DomesticValuesArrayAfterTwentyFourHour are only set afterwards.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemTable
    {
        public PerDiemTable(ExtendedLocation location, decimal[] valuesArray, decimal valueForLodging, ReductionType reductionType, decimal breakfastReduction, decimal lunchReduction, decimal dinnerReduction, decimal otherExpensesReduction, string currency = null)
        {
            Location = location;
            ValuesArray = valuesArray;
            ReductionType = reductionType;
            Currency = currency;
            // The arguments map by position: valueForLodging to Lodging, breakfastReduction to
            // BreakFast, lunchReduction to Lunch, dinnerReduction to Dinner and
            // otherExpensesReduction to OtherExpenses. Swapping two of these decimals still
            // compiles, so check the order.
            Package = new PerdiemPackage
            {
                Lodging = valueForLodging,
                BreakFast = breakfastReduction,
                Lunch = lunchReduction,
                Dinner = dinnerReduction,
                OtherExpenses = otherExpensesReduction
            };
        }

        /// <summary>
        /// With EmitDefaultValue set to false, a null Location or TakeFromValuesArray is not
        /// written out.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public ExtendedLocation Location
        {
            get;
            set;
        }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool? TakeFromValuesArray
        {
            get;
            set;
        }

        [DataMember]
        public decimal[] ValuesArray
        {
            get;
            set;
        }

        [DataMember]
        public ReductionType ReductionType { get; set; }

        [DataMember]
        public string Currency { get; set; }

        [DataMember]
        public decimal[] DomesticValuesArrayAfterTwentyFourHour { get; set; }

        [DataMember]
        public PerdiemPackage Package { get; set; }
    }
}
