using System;
using System.Linq;

namespace NoteDeFraisPortable.Model.DB
{
    /// <summary>
    /// Common shape for selectable values. StartDate and EndDate are nullable, so either bound may
    /// be open.
    /// </summary>
    public interface IDropDownValue
    {
        Guid Id { get; set; }
        bool IsActive { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        string ExternalId { get; set; }
        bool ForAllCompany { get; set; }
        bool HasBillable { get; set; }
        string City { get; set; }
        string ZipCode { get; set; }
        string Address { get; set; }
        string MileageConfigurationsStr { get; set; }
        Guid? IKRates_Id { get; set; }
        /// <summary>
        /// Null means no project use type is set.
        /// </summary>
        DropDownUseType? ProjectUseType { get; set; }

        /// <summary>
        /// Read-only: it is built from the structure passed to SetFullNameStructure.
        /// </summary>
        string FullName { get;  }

        /// <summary>
        /// The company currency is passed in, so an implementer can return it when the value has no
        /// currency of its own.
        /// </summary>
        string GetDropDownValueCurrency(string companyCurrency);

        /// <summary>
        ///  Find and return the dropdown value reference.
        ///  If the dropdown value is from a CAP_Session column, this method will look into the session item dropdown entity (DataMappings) 
        ///  for formats of "Name" or "FullName".
        /// </summary>
        string GetReference();

        /// <summary>
        /// Find and replace any of the available ways (Name / FullName) to store references from a dropdown value
        /// </summary>
        void SetReference(string reference);

        

        /// <summary>
        /// Find and return the dropdown value name.
        /// </summary>
        string GetName(string userLanguage = null);

        /// <summary>
        /// Sets the name that GetName returns.
        /// </summary>
        void SetName(string name);

        void SetIsActive(bool isActive);


        /// <summary>
        /// The language is optional, so a structure can be stored without one.
        /// </summary>
        void SetFullNameStructure(string fullNameStructure, string userLanguage = null);

        

       

        /// <summary>
        /// Separate from GetName and GetReference; implementers define which text it returns.
        /// </summary>
        string GetClientName();
    }
}
