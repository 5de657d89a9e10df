/*
 * Numbers the admin panel pages for data contract exchange. The explicit values from 0 to 29 mean
 * a stored or transmitted number keeps its page when members are added. The three extra names at
 * the end reuse existing values as aliases.
 */
using Bratera.Service.Common.Model;
using System.Runtime.Serialization;

namespace Bratera.Service.Common
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum AdminPanelPage
    {
        [EnumMember]
        Transactions = 0,
        [EnumMember]
        Users = 1,
        [EnumMember]
        Missions = 2,
        [EnumMember]
        Invoices = 3,
        [EnumMember]
        Projects = 4,
        [EnumMember]
        Rules = 5,
        [EnumMember]
        Settings = 6,
        [EnumMember]
        Integrations = 7,
        [EnumMember]
        SubscriptionAndBills = 8,
        [EnumMember]
        BiReports = 9,
        [EnumMember]
        Categories = 10,
        [EnumMember]
        Mileage = 11,
        [EnumMember]
        Vehicles = 12,
        [EnumMember]
        SuppliersManagement = 13,
        [EnumMember]
        Advances = 14,
        [EnumMember]
        VirtualPayment = 15,
        [EnumMember]
        Purchases = 16,
        [EnumMember]
        CustomFields = 17,
        [EnumMember]
        ProPaymentInstruments = 18,
        [EnumMember]
        MissionOrders = 19,
        [EnumMember]
        BankAccounts = 20,
        [EnumMember]
        Bookings = 21,
        [EnumMember]
        Contact = 22,
        [EnumMember]
        IntegrationsHistory = 23,
        [EnumMember]
        Reimbursements = 24,
        [EnumMember]
        Groups = 25,
        [EnumMember]
        DelegatedAccess = 26,
        /// <summary>
        /// Carries OpenApiIgnoreEnum, from the imported Model namespace, in addition to EnumMember;
        /// AbsencesManagement below carries both as well.
        /// </summary>
        [OpenApiIgnoreEnum]
        [EnumMember]
        PasswordManagement = 27,
        [OpenApiIgnoreEnum]
        [EnumMember]
        AbsencesManagement = 28,
        [EnumMember]
        AccountLookup = 29,
        /// <summary>
        /// These aliases have no EnumMember, so only the original names belong to the data
        /// contract. UserList and AdminTeam both equal Users (1), and AccountantList equals
        /// AccountLookup (29), so comparing values cannot tell an alias from its target.
        /// </summary>
        UserList = Users,
        AdminTeam = Users,
        AccountantList = AccountLookup,
    }
}
