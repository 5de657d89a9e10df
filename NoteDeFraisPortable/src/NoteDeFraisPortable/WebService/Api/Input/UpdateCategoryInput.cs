using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Input
{
    /// <summary>
    /// Adds the identifier of the category to update and the tags to remove to the fields inherited
    /// from AddCategoryInput.
    /// </summary>
    public class UpdateCategoryInput : AddCategoryInput
    {
        /// <summary>
        /// Identifier of the category.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Description("Identifier of the category.")]
        public Guid Id { get; set; }

        /// <summary>
        /// List of tags' names that will be unassigned from the category.
        /// </summary>
        [DataMember(IsRequired = false)]
        [Description("List of tags' names that will be unassigned from the category.")]
        public List<string> TagsToUnassign { get; set; }

        /// <summary>
        /// Parameterless constructor so serializers can create the object and fill the inherited
        /// fields too.
        /// </summary>
        public UpdateCategoryInput()
        {
        }
    }
}
