using System;
using System.Linq;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// This attribue is to determine If the export should be gruped or not - and If yes : How - By what type ?
    /// </summary>
    public class LineToPrintGroupingAttribute : Attribute
    {
        /// <summary>
        /// Union of every grouping that produces one line per user; test membership with a bitwise
        /// AND, so TypeToGroupBy must be a flags enum with distinct bits.
        /// </summary>
        public const TypeToGroupBy UserLineGroups = TypeToGroupBy.UsersWithInvoices | TypeToGroupBy.AllUsers | TypeToGroupBy.AllUsersAndProjectsWithInvoices | TypeToGroupBy.CostAccountsAndProjectInUser | TypeToGroupBy.UsersWithCategories | TypeToGroupBy.CostAccountInUser | TypeToGroupBy.AllUsersAndCoworkers | TypeToGroupBy.ProjectsInUserAndCostAccount | TypeToGroupBy.UsersWithTransactions;

        /// <summary>
        /// Union of the groupings that split a mission into lines by category, cost account,
        /// project, rate or reimbursement state.
        /// </summary>
        public const TypeToGroupBy CategoryInMissionLinesGroups = TypeToGroupBy.InvoicesTypesInMission | TypeToGroupBy.InvoicesTypesAndCostAccountsInMission | TypeToGroupBy.InvoicesTypesAndCategoriesInMission | TypeToGroupBy.VatRatesInLineAndReimbusementStateInMission | TypeToGroupBy.MissionWithProPaymentAndCostAccount | TypeToGroupBy.MissionWithProPaymentAndCategory | TypeToGroupBy.CategoriesInMission | TypeToGroupBy.CostAccountsInMission | TypeToGroupBy.CostAccountsAndReimbursementStateInMission | TypeToGroupBy.MonthYearCostAccountProjectInMission | TypeToGroupBy.CostAccountsAndReimbursementAndProjectStateInMission | TypeToGroupBy.ProjectsWithCostAccount | TypeToGroupBy.ReimbursementStateInMission | TypeToGroupBy.ProjectsWithCostAccountInMission|TypeToGroupBy.ProjectsWithCostAccountAnsInvoiceCurrencyInMission;

        /// <summary>
        /// The grouping or set of groupings this attribute allows.
        /// </summary>
        public TypeToGroupBy TypeToGroupBy { get; set; }

        /// <summary>
        /// Static and shared by all instances; it starts at 0 and is filled lazily on first use.
        /// </summary>
        public static TypeToGroupBy AllTypesToGroupBy { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoteDeFraisPortable.Model.LineToPrintGroupingAttribute"/> class.
        /// Set as default the combinaison (or) of all the TypeToGroupBy
        /// </summary>
        public LineToPrintGroupingAttribute()
        {
            // Without an argument the attribute accepts every grouping.
            TypeToGroupBy = GetAllTypesToGroupBy();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="NoteDeFraisPortable.Model.LineToPrintGroupingAttribute"/> class.
        /// </summary>
        /// <param name="typeToGroupBy">Type to group by.</param>
        public LineToPrintGroupingAttribute(TypeToGroupBy typeToGroupBy)
        {
            // Restricts the attribute to the given grouping or OR-combination of groupings.
            TypeToGroupBy = typeToGroupBy;
        }

        /// <summary>
        /// ORs every enum value together once and caches the result. The 0 check means an enum
        /// whose members combine to 0 would be recomputed each call. The unsynchronised static
        /// update can run concurrently, but each run ORs the same values, so the result is
        /// identical.
        /// </summary>
        private static TypeToGroupBy GetAllTypesToGroupBy()
        {
            if (AllTypesToGroupBy == 0)
            {
                foreach (TypeToGroupBy item in Enum.GetValues(typeof(TypeToGroupBy)).Cast<TypeToGroupBy>())
                    AllTypesToGroupBy |= item;
            }
            return AllTypesToGroupBy;
        }
    }
}
