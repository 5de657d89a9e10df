/*
 * A named per-diem expense made of trip steps and one PerDiemDailyExpenses entry per day, with a
 * day-by-day comparison; PerDiemExpensesWithExtraData adds the optional extra per-diem data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model.PerDiem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemExpenses
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<TripStep> TripSteps { get; set; }

        [DataMember]
        public List<PerDiemDailyExpenses> PerDiemDailyExpensesList { get; set; }

        /// <summary>
        /// A null other returns false with no entries, unlike the day-level check. When the day
        /// counts differ, the method adds key "0" and stops there. Otherwise it compares days by
        /// index and keys each differing day by its 1-based position. Example: two 3-day lists that
        /// differ only on day 2 give {"2": "Start Diff,TotalValue Diff"}.
        /// </summary>
        public bool TryGetDifferences(PerDiemExpenses other, out Dictionary<string, string> differences)
        {
            differences = new Dictionary<string, string>();
            if (other is null)
            {
                return false;
            }

            if (!object.Equals(this.PerDiemDailyExpensesList?.Count, other.PerDiemDailyExpensesList?.Count))
            {
                differences.Add("0", $"Count diff {this.PerDiemDailyExpensesList?.Count} {other.PerDiemDailyExpensesList?.Count}");
                return differences.Values.Count > 0;
            }

            // When both lists are null the counts compare equal and i < null is false, so the loop
            // does not run.
            for (int i = 0; i < this.PerDiemDailyExpensesList?.Count; i++)
            {
                if (this.PerDiemDailyExpensesList[i].TryGetDifferences(other.PerDiemDailyExpensesList[i],
                    out List<string> localDifferences))
                {
                    differences.Add($"{i + 1}", string.Join(",", localDifferences));
                }
            }
            return differences.Values.Count > 0;
        }

    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class PerDiemExpensesWithExtraData : PerDiemExpenses
    {
        [DataMember]
        public ExtraPerDiemData ExtraPerDiemData { get; set; }
    }
}
