using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Used for assigning and unassigning categories to elements (projects or customfieldvalues)
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AssignCategoriesInput
    {
        public AssignCategoriesInput() : base()
        {
        }

        public AssignCategoriesInput(List<Guid> categoriesToAssign, List<Guid> categoriesToUnassign, List<Guid> elementsToAssign, EntityTypeEnum elementsType)
        {
            CategoriesToAssign = categoriesToAssign;
            CategoriesToUnassign = categoriesToUnassign;
            ElementsToAssign = elementsToAssign;
            ElementsType = elementsType;
        }

        #region Properties
        /// <summary>
        /// List of categories to assign
        /// </summary>
        [DataMember]
        public List<Guid> CategoriesToAssign { get; set; }

        /// <summary>
        /// List of categories to unassign
        /// </summary>
        [DataMember]
        public List<Guid> CategoriesToUnassign { get; set; }

        /// <summary>
        /// List of elements that need to get the categories
        /// </summary>
        [DataMember]
        public List<Guid> ElementsToAssign { get; set; }

        /// <summary>
        /// The type of element we are assigning categories for
        /// </summary>
        [DataMember]
        public EntityTypeEnum ElementsType { get; set; }
        #endregion

        #region bool IsValidInput() 
        /// <summary>
        /// Returns True is the input has valid values.
        /// Returns False otherwise.
        /// </summary>
        /// <returns></returns>
        public bool IsValidInput()
        {
            // Valid only when there is at least one category to assign or unassign, at least one
            // element, and a supported element type. Example: one category to unassign plus two
            // projects is valid.
            return (!CategoriesToAssign.IsNullOrEmpty() || !CategoriesToUnassign.IsNullOrEmpty())
                && !ElementsToAssign.IsNullOrEmpty()
                && IsElementsTypeValid();
        }
        #endregion

        #region bool IsElementsTypeValid()
        /// <summary>
        /// Only projects and custom field values may receive categories; every other EntityTypeEnum
        /// value is rejected.
        /// </summary>
        public bool IsElementsTypeValid()
        {
            return ElementsType == EntityTypeEnum.Project || ElementsType == EntityTypeEnum.CustomFieldValue;
        } 
        #endregion
    }
}
