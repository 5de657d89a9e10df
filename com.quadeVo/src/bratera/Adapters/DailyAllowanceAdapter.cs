/*
 * Shows each per-diem daily expense held by a PerdiemMobileHelper as an expandable card in a
 * RecyclerView. Every helper expense is wrapped in an ExpandablePerdiemDailyExpense that carries
 * the card's expanded flag, so a list position indexes both the wrapper list and the helper's
 * list. The adapter hands itself to every view holder as the IPerdiemExpensesListener, and holders
 * reach the shared helper only through its forwarding methods. A holder first selects its expense
 * with SetSelectedPerdiemExpenses, and the TryUpdateDailyExpense overloads then act on that helper
 * selection. NotifyDataSet rebuilds the wrappers after Save or Cancel.
 */
using Android.Views;
using System;
using System.Collections.Generic;
using Android.Content;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.PerDiem;
using AndroidX.RecyclerView.Widget;

namespace com.quadevo.bratera.Adapters
{
    public class DailyAllowanceAdapter : RecyclerView.Adapter, IPerdiemExpensesListener
    {
        Context context;
        RecyclerView recyclerView { get; set; }
        PerdiemMobileHelper perdiemHelper;
        IDailyAllowanceAdapterListener dailyAllowanceAdapterListener;
        /// <summary>
        /// Always this adapter, passed to each holder so the holder can call back into the helper
        /// without holding it directly.
        /// </summary>
        IPerdiemExpensesListener expandableDailyExpenseListener;
        List<ExpandablePerdiemDailyExpense> expandablePerdiemDailyExpenses;

        public DailyAllowanceAdapter(
            Context context,
            RecyclerView recyclerView,
            PerdiemMobileHelper perdiemHelper,
            IDailyAllowanceAdapterListener dailyAllowanceAdapterListener)
        {
            this.context = context;
            this.recyclerView = recyclerView;
            this.perdiemHelper = perdiemHelper;
            this.dailyAllowanceAdapterListener = dailyAllowanceAdapterListener;
            expandableDailyExpenseListener = this;

            // One wrapper per helper expense, in the same order, which holders rely on when they
            // index GetPerDiemDailyExpenses with their ItemPosition.
            expandablePerdiemDailyExpenses = new List<ExpandablePerdiemDailyExpense>();
            foreach (var expense in perdiemHelper.PerdiemDailyExpenses)
            {
                expandablePerdiemDailyExpenses.Add(new ExpandablePerdiemDailyExpense(expense));
            }
        }

        public override int ItemCount => expandablePerdiemDailyExpenses.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the item view itself.
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.layout_allowance_card_detail, parent, false);
            return new DailyAllowanceViewHolder(itemView, context, dailyAllowanceAdapterListener, expandableDailyExpenseListener);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = (DailyAllowanceViewHolder)holder;

            var expense = expandablePerdiemDailyExpenses[position];

            // Holders are recycled, so position and wrapper are reassigned on every bind before
            // ExpandCell, which writes IsExpanded onto that wrapper and, when expanding, selects
            // the helper expense at ItemPosition and rebuilds the spinner and option list.
            viewHolder.ItemPosition = position;
            viewHolder.SelectedPerdiemDailyExpense = expense;
            viewHolder.ExpandCell(expense.IsExpanded);
            viewHolder.FillViews(viewHolder.SelectedPerdiemDailyExpense.DailyExpense);
        }

        public int GetExpandedPerdiemIndexPostion()
        {
            // Returns -1 when no card is expanded; holders treat any other value as an open card.
            return expandablePerdiemDailyExpenses.FindIndex(e => e.IsExpanded);
        }

        public void NotifyDataSet()
        {
            NotifyDataSetChanged();

            // New wrappers replace the old ones, so the previous expanded flags are dropped and
            // later binds use the state the wrapper constructor gives.
            expandablePerdiemDailyExpenses = new List<ExpandablePerdiemDailyExpense>();

            foreach (var expense in perdiemHelper.PerdiemDailyExpenses)
            {
                expandablePerdiemDailyExpenses.Add(new ExpandablePerdiemDailyExpense(expense));
            }
        }

        public string ConcatCityAndCountryString(string city, string countryCode)
        {
            return perdiemHelper.ConcatCityAndCountryString(city, countryCode);
        }

        public bool ShouldUnlockSaveButton()
        {
            return perdiemHelper.ShouldUnlockSaveButton();
        }

        public string GetInvoiceCurrency()
        {
            return perdiemHelper.Invoice.Currency;
        }

        public List<PerDiemDailyExpenses> GetPerDiemDailyExpenses()
        {
            return perdiemHelper.PerdiemDailyExpenses;
        }

        /// <summary>
        /// Region overload: passes the chosen location to the helper and returns the expense the
        /// holder then redraws.
        /// </summary>
        public PerDiemDailyExpenses TryUpdateDailyExpense(ExtendedLocation location)
        {
            return perdiemHelper.TryUpdateSelectedDailyExpense(location);
        }

        /// <summary>
        /// Holders read each tuple's Item2 as the row label and Item3 as its checked state.
        /// </summary>
        public List<Tuple<int, string, bool>> GetDailyExpenseDeductionItems()
        {
            return perdiemHelper.DailyExpenseDeductionItems;
        }

        public PerDiemDailyExpenses TryUpdateDailyExpense(int deductionItemPosition, bool state)
        {
            return perdiemHelper.TryUpdateSelectedDailyExpense(deductionItemPosition, state);
        }

        public void SetSelectedPerdiemExpenses(int position)
        {
            perdiemHelper.SetUpSelectedDailyExpense(position);
        }

        public void RecomputeDailyExpense(int position, bool shouldUpdatePerdiemExpenses)
        {
            perdiemHelper.RecomputeDailyExpense(position, true);
        }

        public void UnselectSelectedPerdiemExpenses()
        {
            perdiemHelper.SelectedDailyExpense = null;
        }
    }
}
