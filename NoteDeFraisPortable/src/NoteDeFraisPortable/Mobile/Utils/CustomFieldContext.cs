/*
 * Lists the forms a custom field can belong to. Members 1 to 7 carry the EnumMember attribute,
 * while Standard and NewItem do not.
 */
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Mobile.Utils
{
    /// <summary>
    /// Form that a custom field belongs to. Numbering starts at 1, so 0 stands for no context.
    /// </summary>
    public enum CustomFieldContext
    {
        [System.Runtime.Serialization.EnumMember]
        MissionOrder = 1,
        [System.Runtime.Serialization.EnumMember]
        VirtualCard = 2,
        [System.Runtime.Serialization.EnumMember]
        PersonalVehicleForm = 3,
        [System.Runtime.Serialization.EnumMember]
        ProfessionalVehicleForm = 4,
        [System.Runtime.Serialization.EnumMember]
        InternalContactForm = 5,
        [System.Runtime.Serialization.EnumMember]
        ExternalContactForm = 6,
        [System.Runtime.Serialization.EnumMember]
        MileageExpense = 7,
        Standard = 0,
        NewItem = 8,
        /// <summary>
        /// These aliases share the values 5 and 6 with the contact forms, so EmployeeContact equals
        /// InternalContactForm and CompanyContact equals ExternalContactForm.
        /// </summary>
        EmployeeContact = InternalContactForm,
        CompanyContact = ExternalContactForm
    }
}
