/*
 * Static tables that link admin panel pages to user roles and define the page sets used by the
 * AccessControlConfigurations builders: every page, the default pages, and the pages withheld from
 * reseller delegated access.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bratera.Service.Common.Model
{
    public static class AccessControlConfigurationsConstants
    {
        /// <summary>
        /// One-to-one map of 29 pages to roles. A page missing here has no role and is absent from
        /// the reverse map.
        /// </summary>
        public static readonly IReadOnlyDictionary<AdminPanelPage, UserRoleEnum> AdminPanelPageToUserRole = new Dictionary<AdminPanelPage, UserRoleEnum>
        {
            { AdminPanelPage.Transactions, UserRoleEnum.Transactions },
            { AdminPanelPage.Users, UserRoleEnum.Users },
            { AdminPanelPage.Missions, UserRoleEnum.Missions },
            { AdminPanelPage.Invoices, UserRoleEnum.Invoices },
            { AdminPanelPage.Projects, UserRoleEnum.Projects },
            { AdminPanelPage.Rules, UserRoleEnum.Rules },
            { AdminPanelPage.Settings, UserRoleEnum.Settings },
            { AdminPanelPage.Integrations, UserRoleEnum.Integrations },
            { AdminPanelPage.SubscriptionAndBills, UserRoleEnum.SubscriptionAndBills },
            { AdminPanelPage.BiReports, UserRoleEnum.BiReports },
            { AdminPanelPage.Categories, UserRoleEnum.Categories },
            { AdminPanelPage.Mileage, UserRoleEnum.Mileage },
            { AdminPanelPage.Vehicles, UserRoleEnum.Vehicles },
            { AdminPanelPage.SuppliersManagement, UserRoleEnum.SuppliersManagement },
            { AdminPanelPage.Advances, UserRoleEnum.Advances },
            { AdminPanelPage.VirtualPayment, UserRoleEnum.VirtualPayment },
            { AdminPanelPage.Purchases, UserRoleEnum.Purchases },
            { AdminPanelPage.CustomFields, UserRoleEnum.CustomFields },
            { AdminPanelPage.ProPaymentInstruments, UserRoleEnum.ProPaymentInstruments },
            { AdminPanelPage.MissionOrders, UserRoleEnum.MissionOrders },
            { AdminPanelPage.BankAccounts, UserRoleEnum.BankAccounts },
            { AdminPanelPage.Bookings, UserRoleEnum.Bookings },
            { AdminPanelPage.Contact, UserRoleEnum.Contact },
            { AdminPanelPage.IntegrationsHistory, UserRoleEnum.IntegrationsHistory },
            { AdminPanelPage.Reimbursements, UserRoleEnum.Reimbursements },
            { AdminPanelPage.Groups, UserRoleEnum.Groups },
            { AdminPanelPage.DelegatedAccess, UserRoleEnum.DelegatedAccess },
            { AdminPanelPage.PasswordManagement, UserRoleEnum.PasswordManagement },
            { AdminPanelPage.AbsencesManagement, UserRoleEnum.AbsencesManagement },
        };

        /// <summary>
        /// Reverse of the map above. Static fields start in text order, so this must stay below it.
        /// If two pages shared a role, ToDictionary would throw during type initialization.
        /// </summary>
        public static readonly IReadOnlyDictionary<UserRoleEnum, AdminPanelPage> UserRoleToAdminPanel =
            AdminPanelPageToUserRole.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

        /// <summary>
        /// Built from every defined enum value, including any page that has no role entry.
        /// </summary>
        public static readonly IEnumerable<AdminPanelPage> AllAdminPanelPages =
            Enum.GetValues(typeof(AdminPanelPage)).Cast<AdminPanelPage>();

        public static readonly IEnumerable<UserRoleEnum> AllUserRoles =
            Enum.GetValues(typeof(UserRoleEnum)).Cast<UserRoleEnum>();

        /// <summary>
        /// Removed from the full page set by ForResellerPartner.
        /// </summary>
        public static readonly AdminPanelPage[] ResellerDelegatedAccessRestrictedPages =
        {
            AdminPanelPage.Missions,
            AdminPanelPage.Invoices,
        };

        /// <summary>
        /// Kept out of DefaultAdminPanelPages. It must be declared before that field, because
        /// Except would throw on a still-null array.
        /// </summary>
        private static readonly AdminPanelPage[] noDefaultAdminPanelPages =
        {
            AdminPanelPage.PasswordManagement,
            AdminPanelPage.AbsencesManagement,
            AdminPanelPage.Reimbursements
        };

        /// <summary>
        /// Holds all pages except the three above, with no duplicates, so InitWith's ToDictionary
        /// cannot see a repeated key from it.
        /// </summary>
        public static readonly HashSet<AdminPanelPage> DefaultAdminPanelPages = new HashSet<AdminPanelPage>(AllAdminPanelPages.Except(noDefaultAdminPanelPages));
    }
}
