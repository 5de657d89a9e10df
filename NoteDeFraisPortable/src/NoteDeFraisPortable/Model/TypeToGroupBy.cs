/*
 * Grouping options as ulong bit flags written to JSON by name. Combined values serialize as
 * comma-separated names, e.g. UsersWithInvoices | AllUsers = 16 + 1024 = 1040 becomes
 * "UsersWithInvoices, AllUsers". No member uses 0 or bit 1.
 */
using Newtonsoft.Json;
using System;

namespace NoteDeFraisPortable.Model
{
    [Flags]
    [JsonConverter( typeof( Newtonsoft.Json.Converters.StringEnumConverter ) )]
    public enum TypeToGroupBy : ulong
    {
        /// <summary>
        /// Low bits are written as decimal powers of two, 2 to 512, before the shift form starts at
        /// 1 &lt;&lt; 10.
        /// </summary>
        InvoicesTypesInMission = 2,
        InvoicesTypesAndCostAccountsInMission = 4,
        InvoicesTypesAndCategoriesInMission = 8,
        UsersWithInvoices = 16,
        VatRatesInLineInMission = 32,
        VatRatesInLineAndReimbusementStateInMission = 64,
        MissionWithProPayment = 128,
        MissionWithProPaymentAndCostAccount = 256,
        MissionWithProPaymentAndCategory = 512,
        AllUsers = 1 << 10,
        AllUsersAndProjectsWithInvoices = 1 << 11,
        ProjectsWithInvoices = 1 << 12,
        AllProjects = 1 << 13,
        MissionsWithInvoices = 1 << 14,
        CategoriesInMission = 1 << 15,
        ProjectsWithMissions = 1 << 16,
        SupplierWithPurchases = 1 << 17,
        CostAccountsInMission = 1 << 18,
        CostAccountsAndReimbursementStateInMission = 1 << 19,
        MonthYearCostAccountProjectInMission = 1 << 20,
        CostAccountsAndReimbursementAndProjectStateInMission = 1 << 21,
        ProjectsWithCostAccount = 1 << 22,
        ReimbursementStateInMission = 1 << 23,
        CostAccountsAndProjectInUser = 1 << 24,
        MonthlySubscriptions = 1 << 25,
        ProjectsWithCostAccountInMission = 1 << 26,
        ProjectsWithCostAccountAnsInvoiceCurrencyInMission = 1 << 27,
        InvoicesWithOldVersions = 1 << 28,
        Invoices = 1 << 29,
        UsersWithCategories = 1 << 30,
        /// <summary>
        /// From bit 31 the literal is 1ul. As an int, 1 &lt;&lt; 31 is negative and cannot convert
        /// to ulong, and 1 &lt;&lt; 32 wraps to 1 because int shifts use only the low five bits of
        /// the count.
        /// </summary>
        CostAccountInUser = 1ul << 31,
        ProjectExtraDataInMission = 1ul << 32,
        MissionWithInvoicesTypesAndVatRatesInLine = 1ul << 33,
        AllUsersAndCoworkers = 1ul << 34,
        ProjectsInUserAndCostAccount = 1ul << 35,
        Vehicles = 1ul << 36,
        AllTransactions = 1ul << 37,
        UsersWithTransactions = 1ul << 38,
        NothingAndSaveAmountInDb = 1ul << 39,
    }
}
