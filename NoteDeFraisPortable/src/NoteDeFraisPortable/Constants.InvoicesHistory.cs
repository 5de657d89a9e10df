using System.Collections.Generic;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// Fields that InvoicesHistoryComparerForMileage compares to tell whether two history records
    /// are the same mileage expense.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Invoice fields that fix a mileage expense: its amount, unit count, date, vehicle and
        /// category.
        /// </summary>
        public static readonly List<string> InvoiceHistoryFieldsNamesToCompare = new List<string>
        {
            "Value", "ValueToReimburse", "Currency", "Units", "DateInvoice", "Vehicle_Id", "Category_Id"
        };

        /// <summary>
        /// Fields of the mileage data (MileageExpenses) that fix the trip.
        /// </summary>
        public static readonly List<string> MileageExpensesFieldsNamesToCompare = new List<string>
        {
            "Distance", "WorkHomeDistance", "DepartureFullAddress", "ArrivalFullAddress", "CalculationMethod"
        };
    }
}
