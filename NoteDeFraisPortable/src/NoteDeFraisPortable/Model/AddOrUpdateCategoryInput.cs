using Bratera.Service.Common;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Used to update or add a category
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddOrUpdateCategoryInput : CategoryInDb, IWithLastChangedBy
    {
        /// <summary>
        /// List of tags that will get assigned or unassigned to the category
        /// </summary>
        [DataMember]
        public AssignTagsInput AssignTagsInput { get; set; }

        public AddOrUpdateCategoryInput() : base()
        {
        }

        /// <summary>
        /// The category members are copied first, then the tag assignment is attached.
        /// </summary>
        public AddOrUpdateCategoryInput(CategoryInDb category, AssignTagsInput assignTagsInput) : this()
        {
            this.MemberwiseUpdateUsing(category);
            this.AssignTagsInput = assignTagsInput;
        }
    }
}
