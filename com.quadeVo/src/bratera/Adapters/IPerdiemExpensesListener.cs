/*
 * Declares the callbacks a per-diem expenses list uses to reach its host. They read or change the
 * expanded and selected daily expense, update a daily expense from a location or a deduction
 * toggle, recompute one by position, and supply the currency, the deduction items, the
 * city-and-country text and the save button state.
 */
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;

namespace com.quadevo.bratera.Adapters
{
    public  interface IPerdiemExpensesListener
    {
        /// <summary>
        /// Retrieving expanded perdiemDailyExpense position
        /// </summary>
        int GetExpandedPerdiemIndexPostion();

        void NotifyDataSet();

        string ConcatCityAndCountryString(string city, string countryCode);

        bool ShouldUnlockSaveButton();

        string GetInvoiceCurrency();

        List<PerDiemDailyExpenses> GetPerDiemDailyExpenses();

        PerDiemDailyExpenses TryUpdateDailyExpense(ExtendedLocation location);

        PerDiemDailyExpenses TryUpdateDailyExpense(int deductionItemPosition, bool state);

        List<Tuple<int, string, bool>> GetDailyExpenseDeductionItems();

        void SetSelectedPerdiemExpenses(int position);

        void UnselectSelectedPerdiemExpenses();

        void RecomputeDailyExpense(int position, bool shouldUpdatePerdiemExpenses);
    }
}
