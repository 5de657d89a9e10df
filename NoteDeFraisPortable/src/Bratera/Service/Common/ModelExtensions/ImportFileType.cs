using System.Runtime.Serialization;
using NoteDeFraisPortable.Model;
namespace Bratera.Service.Common.ModelExtensions
{
    /// <summary>
    /// Types of file that you can import. Ex: User, category...
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public enum ImportFileType
    {
        #region Users

        /// <summary>
        /// Users
        /// </summary>
        [EnumMember, EnumStringToDisplay("Users")] Users = 1,
        #endregion

        #region Categories

        /// <summary>
        /// Category
        /// </summary>

        [EnumMember, EnumStringToDisplay("Categories")] Categories = 2,
        
        #endregion

        #region Groups

        /// <summary>
        /// Groups
        /// </summary>
        [EnumMember, EnumStringToDisplay("Groups")] Groups = 3,

        #endregion

        #region Delegated users

        /// <summary>
        /// Delegated users
        /// </summary>
        [EnumMember, EnumStringToDisplay("Delegated Access")] DelegatedUsers = 8,

        #endregion

        #region Projects

        /// <summary>
        /// Projects
        /// </summary>
        [EnumMember, EnumStringToDisplay("Projects")] Projects = 10,

        #endregion

        #region User projects

        /// <summary>
        /// User projects
        /// </summary>
        [EnumMember, EnumStringToDisplay("User Projects")] UserProjects = 20,

        #endregion

        #region Projects and user projects

        /// <summary>
        /// Projects and user projects
        /// </summary>
        [EnumMember, EnumStringToDisplay("Projects And User Projects")] ProjectsAndUserProjects = 30,

        #endregion

        #region Favorite places

        /// <summary>
        /// CompanyIKFavoritePlaces
        /// </summary>
        [EnumMember, EnumStringToDisplay("Favorite Placesers")] CompanyIKFavoritePlaces = 40,

        #endregion
        #region Contacts

        /// <summary>
        /// Contacts
        /// </summary>
        [EnumMember, EnumStringToDisplay("Contacts")] Contacts = 41,

        #endregion
        #region Suppliers

        /// <summary>
        /// Suppliers
        /// </summary>
        [EnumMember, EnumStringToDisplay("Suppliers")] Suppliers = 42,

        #endregion

        #region CustomFields And CustomField Values

        /// <summary>
        /// CustomFields And CustomField Values
        /// </summary>
        [EnumMember, EnumStringToDisplay("Custom Fields And Custom Field Values")] CustomFieldsAndCustomFieldValues = 43,

        #endregion
        #region Company settings

        /// <summary>
        /// CompanySettings
        /// </summary>
        [EnumMember, EnumStringToDisplay("Company Settings")] CompanySettings = 44,

        #endregion
        #region Payment instrument

        /// <summary>
        /// PaymentInstrument
        /// </summary>
        [EnumMember, EnumStringToDisplay("Payment Instrument")] PaymentInstrument = 45,

        #endregion
        #region Rules

        /// <summary>
        /// Rules
        /// </summary>
        [EnumMember, EnumStringToDisplay("Rules")] Rules = 46,

        #endregion

        #region Bank accounts

        /// <summary>
        /// Bank accounts
        /// </summary>
        [EnumMember, EnumStringToDisplay("Bank Accounts")] BankAccounts = 47,

        #endregion

        #region Invoices

        /// <summary>
        /// Invoices
        /// </summary>
        [EnumMember, EnumStringToDisplay("Invoices")] Invoices = 48,

        #endregion

        #region Cards

        /// <summary>
        /// Cards
        /// </summary>
        [EnumMember, EnumStringToDisplay("Card")] Card = 49,

        #endregion

        #region User custom field Value

        /// <summary>
        /// User custom field Value
        /// </summary>
        [EnumMember, EnumStringToDisplay("User Custom Field Value")] UserCustomFieldValue = 50,

        #endregion

        #region VehicleAssignments

        /// <summary>
        /// Vehicle Assignments
        /// </summary>
        [EnumMember, EnumStringToDisplay("Vehicle Assignments")] VehicleAssignments = 51,

        #endregion

        #region Vehicles

        /// <summary>
        /// Vehicles
        /// </summary>
        [EnumMember, EnumStringToDisplay("Vehicles")] Vehicles = 52,

        #endregion


        #region InvoicesToRejectOrTag

        /// <summary>
        /// Invoices To Reject Or Tag
        /// </summary>
        [EnumMember, EnumStringToDisplay("Invoices To Reject Or Tag")] InvoicesToRejectOrTag = 53,

        #endregion


        #region UserSettings

        /// <summary>
        /// User Settings
        /// </summary>
        [EnumMember, EnumStringToDisplay("User Settings")] UserSettings = 54,

        #endregion

        #region Absences

        /// <summary>
        /// Absences
        /// </summary>
        [EnumMember, EnumStringToDisplay("Absences")] Absences = 55,

        #endregion
        #region Tag Assignements

        /// <summary>
        /// Tag Assignements
        /// </summary>
        [EnumMember, EnumStringToDisplay("Tag Assignements")] TagAssignements = 56,

        #endregion
        #region Advances

        /// <summary>
        /// Advances
        /// </summary>
        [EnumMember, EnumStringToDisplay("Advances")] Advances = 57,

        #endregion

        #region TravelInvoices

        /// <summary>
        /// TravelInvoices
        /// </summary>
        [EnumMember, EnumStringToDisplay("Travel Invoices")] TravelInvoices = 58,

        #endregion


        #region BrateraCards

        /// <summary>
        /// BrateraCards
        /// </summary>
        [EnumMember, EnumStringToDisplay("Bratera Cards")] BrateraCards = 59,

        #endregion

        #region Budgets

        /// <summary>
        /// Budgets
        /// </summary>
        [EnumMember, EnumStringToDisplay("Budgets")] Budgets = 60,

        #endregion

        #region CustomFieldValues

        /// <summary>
        /// CustomFieldValues
        /// </summary>
        [EnumMember, EnumStringToDisplay("Custom Field Values")] CustomFieldValues = 61,

        #endregion
    }
}
